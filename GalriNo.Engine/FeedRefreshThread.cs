/*
 * Refreshes one feed on its own background thread, which starts as soon as the object is
 * constructed. The shared stop event is passed through to the feed so a refresh can be cut short.
 * ThreadDone is signalled when the work ends, so a caller can wait on several such threads.
 */
using System;
using System.Threading;
using GalriNo.Engine;
using GalriNo.InputInterface;
using GalriNo.Helpers;

namespace GalriNo.Engine
{
    internal class FeedRefreshThread
    {
        #region Internal interfaces

        internal FeedRefreshThread(Feed feed, Feed.OnNewFeedItemArrived onNewFeedItemArrived, ManualResetEvent stopRefreshEvent, bool sendErrorEmails)
        {
            _feed = feed;
            _stopRefreshEvent = stopRefreshEvent;
            _onNewFeedItemArrived = onNewFeedItemArrived;
            _sendErrorEmails = sendErrorEmails;
            // The done event and all fields must exist before the thread starts two lines below,
            // since Run may begin at once and sets this event.
            _threadDone = new ManualResetEvent(false);
            _feedThread = new Thread(new ThreadStart(this.Run));
            _feedThread.Start();
        }

        internal void Run()
        {
            _log.Debug("Starting refresh thread for feed: " + _feed.Title);
            try
            {
                if (_feed.Enabled)
                {
                   _feed.RefreshFeed(_onNewFeedItemArrived, _stopRefreshEvent);
                   // Reached only when RefreshFeed returns without throwing, so a failed refresh
                   // keeps the previous success time.
                   _feed.LastSuccessfullRefreshTime = DateTime.Now;
                }
            }
            catch (Exception exp)
            {
                try
                {
                    string errorMessage = String.Format("Failed to refresh feed {0}, got exception {1}", _feed.FeedWebLocation, exp.ToString());
                    _log.Error(errorMessage);
                    // Error mail goes out only when there is a callback to deliver it and the
                    // caller asked for error mails; a disabled feed never gets here.
                    if (_onNewFeedItemArrived != null && _sendErrorEmails)
                    {
                        Feeds.SendErrorMessage(_feed, exp, _onNewFeedItemArrived);
                    }
                }
                catch
                {
                    // Just to make sure
                }
            }
            finally
            {
                // Set on every outcome, including a disabled feed or a failed refresh, so whoever
                // waits on ThreadDone is always released.
                _threadDone.Set();
            }
            _log.Debug("Leaving refresh thread for feed: " + _feed.Title);
        }

        #endregion

        #region Private methods

        [NonSerialized]
        private static ILog _log = new ILog("Rss.FeedRefresh");

        private Feed _feed;
        private ManualResetEvent _stopRefreshEvent;
        private Feed.OnNewFeedItemArrived _onNewFeedItemArrived;
        private bool _sendErrorEmails;
        private Thread _feedThread;
        private ManualResetEvent _threadDone;
        public ManualResetEvent ThreadDone
        {
            get { return _threadDone; }
        }

        #endregion
    }
}
