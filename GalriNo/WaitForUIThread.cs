/*
 * Asks the Outlook add-in object to set up its toolbar every two seconds from a thread-pool timer,
 * until Dispose stops the timer and drops the add-in reference.
 */
using System;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using GalriNo.Engine;
using GalriNo.Helpers;
using GalriNo;
using System.Threading;

namespace GalriNo
{
    public class WaitForUIThread : IDisposable
    {
        private System.Threading.Timer _timer;
        private Connect _outlookAddInConnect;
        public WaitForUIThread(Connect outlookAddInConnect)
        {
            _outlookAddInConnect = outlookAddInConnect;
            // First call after 2000 ms, then every 2000 ms, on a pool thread rather than the UI
            // thread.
            _timer = new System.Threading.Timer(new TimerCallback(OnTimer), null, 2000, 2000);
        }
        ~WaitForUIThread ()
        {
            this.Dispose();
        }

        public void OnTimer(object state)
        {
            // A call already queued when Dispose runs finds no add-in and does nothing.
            Connect outlookAddInConnect = _outlookAddInConnect;
            if (outlookAddInConnect != null)
            {
                outlookAddInConnect.InitGalriNoToolbar();
            }
        }

        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                // Clearing the field lets a later Dispose, such as the finalizer's, skip the
                // timer.
                _timer = null;
            }
            _outlookAddInConnect = null;
        }
    } 
}
