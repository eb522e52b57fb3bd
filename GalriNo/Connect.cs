/*
 * Hooks the add-in into Outlook's load and unload callbacks. On connection it makes a data folder
 * under the user's application data, sets up logging, loads settings and feeds, and points the
 * Outlook output at a default folder. After startup completes, a timer thread begins calling the
 * feed refresh. The toolbar is built once an active explorer exists. Both begin-shutdown and
 * disconnection run Shutdown. The fields are shared by all these callbacks, so OnConnection must
 * run before the others.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Extensibility;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using GalriNo.Engine;
using GalriNo.Helpers;
using GalriNo.InputInterface;

namespace GalriNo
{
    /// <summary>
    /// The add-in's start: Outlook loads it, and it joins the settings, the feed list, the
    /// refresh timer, the Outlook output and the GalriNo toolbar.
    /// </summary>
    public class Connect : IDTExtensibility2
    {
        #region IDTExtensibility2 Members

        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            _application = (Outlook.Application)application;

            string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalriNo");
            Feed.FeedCachePath = Path.Combine(dataPath, "Cache");
            // CreateDirectory also creates the parent data folder, so the log, settings and feed
            // files below have somewhere to go; it does nothing if the folders already exist.
            Directory.CreateDirectory(Feed.FeedCachePath);
            LogManager.Instance.Configure(LogLevel.Info, 1024 * 1024, 5, dataPath, "GalriNo.log");

            _appConfig = AppConfiguration.Load(Path.Combine(dataPath, "Settings.xml"));
            // Set before any form is created on this thread, so dialogs use the configured
            // culture.
            SetUICulture();

            _output = new OutlookOutput(_application);
            // A null or empty setting falls back to the output's own default, and that value is
            // written back into the settings.
            if (_appConfig.DefaultDestinationDirectory == null || _appConfig.DefaultDestinationDirectory == "")
            {
                _appConfig.DefaultDestinationDirectory = _output.GetDefaultFolder();
            }
            // Runs in both cases, so the output always uses the folder held in the settings.
            _output.SetDefaultFolder(_appConfig.DefaultDestinationDirectory);

            // Needs the settings and the output created above, since both are passed in.
            _feeds = Feeds.Load(Path.Combine(dataPath, "Feeds.xml"), _appConfig, _output);
            _waitForUIThread = new WaitForUIThread(this);
        }

        public void OnStartupComplete(ref Array custom)
        {
            // The first refresh waits TimeBeforeFirstRefresh, and _feeds must already exist from
            // OnConnection.
            _timerThread = new TimerThread(new TimerThread.TimerCallback(_feeds.RefreshFeeds), _appConfig.TimeBeforeFirstRefresh, _appConfig);
            _timerThread.Start();
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnBeginShutdown(ref Array custom)
        {
            Shutdown();
        }

        public void OnDisconnection(ext_DisconnectMode removeMode, ref Array custom)
        {
            Shutdown();
        }

        #endregion

        #region Toolbar

        /// <summary>
        /// Called by WaitForUIThread until the application has an active explorer: then adds the
        /// GalriNo toolbar to it and ends the polling.
        /// </summary>
        public void InitGalriNoToolbar()
        {
            lock (this)
            {
                // Makes repeated calls harmless: once the toolbar exists, or if there is no
                // application, nothing is done.
                if (_toolbar != null || _application == null)
                {
                    return;
                }
                Outlook.Explorer explorer = _application.ActiveExplorer();
                if (explorer == null)
                {
                    return;
                }

                // The last argument makes the bar temporary, so Outlook does not keep it after the
                // session.
                _toolbar = explorer.CommandBars.Add("GalriNo", MsoBarPosition.msoBarTop, false, true);
                _refreshButton = AddButton("Refresh feeds", new _CommandBarButtonEvents_ClickEventHandler(RefreshButton_Click));
                _editButton = AddButton("Edit feeds", new _CommandBarButtonEvents_ClickEventHandler(EditButton_Click));
                _optionsButton = AddButton("Options", new _CommandBarButtonEvents_ClickEventHandler(OptionsButton_Click));
                _toolbar.Visible = true;

                // Shutdown may have disposed and dropped it meanwhile.
                WaitForUIThread waitForUIThread = _waitForUIThread;
                if (waitForUIThread != null)
                {
                    waitForUIThread.Dispose();
                }
            }
        }

        private CommandBarButton AddButton(string caption, _CommandBarButtonEvents_ClickEventHandler onClick)
        {
            // Each button is also temporary and is added at the end of the toolbar.
            CommandBarButton button = (CommandBarButton)_toolbar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            button.Caption = caption;
            button.Click += onClick;
            return button;
        }

        private void RefreshButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // Runs the refresh on a pool thread, so the toolbar click returns at once.
            ThreadPool.QueueUserWorkItem(delegate { _feeds.RefreshFeeds(true); });
        }

        private void EditButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            // Modal; the form is disposed once it closes.
            using (FeedListForm form = new FeedListForm(_feeds, _appConfig, _output))
            {
                form.ShowDialog();
            }
        }

        private void OptionsButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            using (SettingsForm form = new SettingsForm(_output, _appConfig))
            {
                form.ShowDialog();
                // Apply saves too, so the folder is compared whichever button closed the dialog.
                if (form.OriginalBaseFolder != _appConfig.DefaultDestinationDirectory)
                {
                    _output.SetDefaultFolder(_appConfig.DefaultDestinationDirectory);
                }
            }
            // Reapplied because the dialog may have changed the culture setting.
            SetUICulture();
        }

        #endregion

        #region Helper Methods

        private void SetUICulture()
        {
            if (_appConfig.CultureInfo != null)
            {
                // Affects only the calling thread; a null culture leaves the current one
                // unchanged.
                Thread.CurrentThread.CurrentUICulture = _appConfig.CultureInfo;
            }
        }

        private void Shutdown()
        {
            // Called from both OnBeginShutdown and OnDisconnection. Because the fields are set to
            // null, disposing the poller and stopping the timer happen once, but Save runs on
            // every call.
            if (_waitForUIThread != null)
            {
                _waitForUIThread.Dispose();
                _waitForUIThread = null;
            }
            if (_timerThread != null)
            {
                // Feed refresh is told to stop before the timer thread that triggers it is
                // stopped.
                _feeds.StopRefresh();
                _timerThread.Stop();
                _timerThread = null;
            }
            if (_feeds != null)
            {
                _feeds.Save();
            }
        }

        #endregion

        #region Private fields

        private Outlook.Application _application;
        private AppConfiguration _appConfig;
        private OutlookOutput _output;
        private Feeds _feeds;
        private TimerThread _timerThread;
        private WaitForUIThread _waitForUIThread;
        private CommandBar _toolbar;
        // Kept referenced so their Click handlers stay attached.
        private CommandBarButton _refreshButton;
        private CommandBarButton _editButton;
        private CommandBarButton _optionsButton;

        #endregion
    }
}
