using System;
using System.Collections;
using System.Threading;
using System.Web;
using System.Xml;
using GalriNo.Helpers;
using GalriNo.InputInterface;
using GalriNo.InputTypes.Rss;

namespace GalriNo.Engine
{
    /// <summary>
    /// The list of feeds, kept as XML in one file, and their refresh into the output.
    /// </summary>
    public class Feeds : IXmlSerialize
    {
        #region Construction and loading

        private Feeds(string fileName, AppConfiguration appConfig, OutputInterface outputInterface)
        {
            _fileName = fileName;
            _appConfig = appConfig;
            _outputInterface = outputInterface;
        }

        /// <summary>
        /// Reads the feed list from the file, or gives an empty list when there is none.
        /// </summary>
        public static Feeds Load(string fileName, AppConfiguration appConfig, OutputInterface outputInterface)
        {
            Feeds feeds = new Feeds(fileName, appConfig, outputInterface);
            if (SerializeHelper.Load(fileName, feeds) == null)
            {
                feeds._feeds = new ArrayList();
            }
            return feeds;
        }

        public bool Save()
        {
            lock (_feeds)
            {
                return SerializeHelper.Store(_fileName, this);
            }
        }

        #endregion

        #region The list

        public Feed[] ToArray()
        {
            lock (_feeds)
            {
                return (Feed[])_feeds.ToArray(typeof(Feed));
            }
        }

        public void Add(Feed feed)
        {
            lock (_feeds)
            {
                _feeds.Add(feed);
            }
        }

        public void Remove(Feed feed)
        {
            lock (_feeds)
            {
                _feeds.Remove(Find(feed.FeedID));
            }
        }

        /// <summary>
        /// Puts the feed in the place of the one with the same ID.
        /// </summary>
        public void Replace(Feed feed)
        {
            lock (_feeds)
            {
                int index = _feeds.IndexOf(Find(feed.FeedID));
                if (index >= 0)
                {
                    _feeds[index] = feed;
                }
            }
        }

        public Feed Find(string feedID)
        {
            lock (_feeds)
            {
                foreach (Feed feed in _feeds)
                {
                    if (feed.FeedID == feedID)
                    {
                        return feed;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Refresh

        /// <summary>
        /// The TimerThread callback: refreshes every enabled feed that is due, or all of them when
        /// forced, each on its own thread, and waits for them. One refresh runs at a time.
        /// </summary>
        public void RefreshFeeds(bool forceRefreshAllFeeds)
        {
            lock (_refreshLock)
            {
                if (_appConfig.DontRefreshWhenOffline && _outputInterface.IsOffline())
                {
                    return;
                }

                ArrayList threads = new ArrayList();
                foreach (Feed feed in ToArray())
                {
                    int interval = (feed.RefreshInterval > 0) ? feed.RefreshInterval : _appConfig.RefreshInterval;
                    if (!feed.Enabled || (!forceRefreshAllFeeds && feed.LastRefresh.AddSeconds(interval) > DateTime.Now))
                    {
                        continue;
                    }
                    feed.LastRefresh = DateTime.Now;
                    feed.SetWebProxy(_appConfig.Proxy.GetProxy(_appConfig.Authentication, feed.FeedHttpLink));
                    feed.RedirectLinksThruGalriNoSite = _appConfig.RedirectLinksThruGalriNoSite;
                    threads.Add(new FeedRefreshThread(feed, new Feed.OnNewFeedItemArrived(OnNewFeedItemArrived), _stopRefreshEvent, _appConfig.SendErrorEmails));
                }
                foreach (FeedRefreshThread thread in threads)
                {
                    thread.ThreadDone.WaitOne();
                }
                if (threads.Count > 0)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Asks running refreshes to stop after the item they are on, and returns once they have
        /// ended, so that a save which follows doesn't meet one.
        /// </summary>
        public void StopRefresh()
        {
            _stopRefreshEvent.Set();
            lock (_refreshLock)
            {
            }
        }

        private bool OnNewFeedItemArrived(FeedItem item)
        {
            item.ReplaceHtmlBodyString(Feed.GoogleTranslateDestLanguagePlaceHolder, _appConfig.TranslateToLang);
            return _outputInterface.ProcessNewItem(item);
        }

        /// <summary>
        /// Hands an item about the feed's failure to the callback, in the feed's folder; a feed
        /// gets at most one such item a day.
        /// </summary>
        public static void SendErrorMessage(Feed feed, Exception exception, Feed.OnNewFeedItemArrived onNewFeedItemArrived)
        {
            if (feed.LastErrorMessageTime.AddDays(1) > DateTime.Now)
            {
                return;
            }
            FeedItem item = new FeedItem(FeedItemType.PostItem);
            item.Feed = feed;
            item.FeedID = feed.FeedID;
            item.DestinationFolder = feed.DestinationFolder;
            item.Title = "GalriNo failed to refresh the feed " + feed.Title;
            item.Link = feed.FeedWebLocation;
            item.Guid = feed.FeedID + "#error#" + DateTime.Now.Ticks;
            item.Description = HttpUtility.HtmlEncode(exception.Message);
            item.BuildHtmlMessageBody();
            if (onNewFeedItemArrived(item))
            {
                feed.LastErrorMessageTime = DateTime.Now;
            }
        }

        #endregion

        #region IXmlSerialize Members

        public XmlDocument ToXml()
        {
            XmlDocument doc = XmlHelper.CreateXmlDocument();
            XmlNode root = doc.CreateElement("feeds");
            doc.AppendChild(root);
            foreach (Feed feed in _feeds)
            {
                root.AppendChild(feed.ToXml(doc));
            }
            return doc;
        }

        public void FromXml(XmlDocument doc)
        {
            _feeds = new ArrayList();
            foreach (XmlNode node in XmlHelper.SelectNodes(doc.DocumentElement, "feed"))
            {
                _feeds.Add(RssFeed.FromXml(node));
            }
        }

        #endregion

        #region Private fields

        private string _fileName;
        private AppConfiguration _appConfig;
        private OutputInterface _outputInterface;
        private ArrayList _feeds;
        private object _refreshLock = new object();
        private ManualResetEvent _stopRefreshEvent = new ManualResetEvent(false);

        #endregion
    }
}
