/*
 * Runs a periodic callback on a background thread until stopped. Start creates the stop event and
 * the thread. Run waits the initial delay, then loops, calling the callback and an occasional HTTP
 * ping. Stop signals the event and joins the thread. Waiting on the stop event instead of sleeping
 * lets Stop cut short both the initial delay and each pause.
 */
using System;
using System.Threading;
using System.Net;
using GalriNo.Helpers;

namespace GalriNo.Engine
{
    public class TimerThread
    {
        #region Public framework

        public TimerThread(TimerCallback timerCallback, int timeBeforeFirstTimerSec, AppConfiguration appConfig)
        {
            _appConfig = appConfig;
            // The first ping is due one hour after construction; after that Ping moves it 24 hours
            // ahead.
            _nextPing = DateTime.Now.AddHours(1);
            _timeCallback = timerCallback;
            _timeBeforeFirstTimerSec = timeBeforeFirstTimerSec;
        }

        public delegate void TimerCallback(bool forceRefreshAllFeeds);

        public void Start()
        {
            _stopEvent = new ManualResetEvent(false);
            _thread = new Thread(new ThreadStart(this.Run));
            _thread.Start();
        }

        /// <summary>
        /// Must follow Start, which creates the stop event and thread; Join blocks until the
        /// current callback or ping returns.
        /// </summary>
        public void Stop()
        {
            _stopEvent.Set();
            _thread.Join();
        }

        #endregion

        #region Private methods

        private GalriNo.Helpers.ILog _log = GalriNo.Helpers.LogManager.GetLogger("TimerThread");

        private void Run()
        {
            // The delay is in seconds, so a value of 30 waits up to 30000 ms and returns early if
            // Stop is called.
            _stopEvent.WaitOne(_timeBeforeFirstTimerSec * 1000, false);   // Delay before the first call

            // Checks the stop event without blocking, so a stop signalled during a wait ends the
            // loop before another callback.
            while (!_stopEvent.WaitOne(0, false))
            {
                try
                {
                    if (_timeCallback != null)
                    {
                        // The timer always asks for a normal refresh, never a forced refresh of
                        // all feeds.
                        _timeCallback(false);
                    }
                    Ping();
                }
                catch (Exception exp)
                {
                    // Errors from the callback or the ping are logged, and the loop goes on.
                    _log.Error("Run exception: " + exp.ToString());
                }

                // wait for 15 seconds or 'til shutdown
                _stopEvent.WaitOne(SLEEP_INTERVAL, false);
            }
        }
        private int SLEEP_INTERVAL = 15000;

        private void Ping()
        {
            if (_nextPing <= DateTime.Now)
            {
                // Moved forward before the request, so a failed request is not retried until a day
                // later.
                _nextPing = DateTime.Now.AddHours(24);
                string url = "http://update.example/updates.html";
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
                request.Proxy = _appConfig.Proxy.GetProxy(_appConfig.Authentication, url);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                response.GetResponseStream();
                response.Close();
            }
        }

        private AppConfiguration _appConfig;
        private Thread _thread = null;
        private ManualResetEvent _stopEvent;
        private DateTime _nextPing;
        private TimerCallback _timeCallback;
        private int _timeBeforeFirstTimerSec;
        #endregion
    }
}
