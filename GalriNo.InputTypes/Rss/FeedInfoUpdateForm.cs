/*
 * Lets the user fill in or change one RSS feed's link, title, destination folder, flags, refresh
 * interval and sign-in mode. The controls are either filled from a given feed or left blank.
 * UpdateFeed turns their current values into a fresh RssFeed that keeps the FeedID and gets its
 * proxy from the global proxy and authentication settings. Leaving the link box fixes the URL,
 * fetches the title and resets the destination folder; closing with OK rebuilds the feed once more
 * and checks the folder and link before the dialog may close. The folder is held twice: a display
 * path in the box's Text and the raw path in its Tag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GalriNo.Helpers;
using GalriNo.InputInterface;

namespace GalriNo.InputTypes.Rss
{
	/// <summary>
	/// Dialog for adding or editing one RssFeed; _feed is rebuilt from the controls before each
	/// title fetch and on OK.
	/// </summary>
	public class FeedInfoUpdateForm : FeedUpdateForm
    {
        /// <summary>
        /// Receives the details of failed title fetches.
        /// </summary>
        private ILog log = new ILog("FeedInfoUpdateForm");
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonBrowseDestFolder;
		private System.Windows.Forms.TextBox textBoxFeedLink;
		private System.Windows.Forms.Button buttonGetTitleFromFeed;
		private System.Windows.Forms.TextBox textBoxFeedTitle;
		private System.Windows.Forms.TextBox textBoxDestFolder;
		/// <summary>
		/// Bridge used to pick folders, supply the default folder and the folder separator, and
		/// check that a folder can hold messages.
		/// </summary>
		private OutputInterface _outlookBridge;
		private System.Windows.Forms.CheckBox checkBoxEnabled;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private RssFeed _feed;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxAuthCustomPassword;
		private System.Windows.Forms.TextBox textBoxAuthCustomUsername;
		private System.Windows.Forms.RadioButton radioButtonAuthCustom;
		private System.Windows.Forms.RadioButton radioButtonAuthDefault;
		private System.Windows.Forms.RadioButton radioButtonAuthNone;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxRefreshInterval;
        private System.Windows.Forms.Button buttonClearHistory;
        private System.Windows.Forms.CheckBox checkBoxDownloadPageHTML;
        /// <summary>
        /// Global proxy and authentication settings from which every rebuilt feed gets its web
        /// proxy.
        /// </summary>
        private Helpers.Proxy _webProxy;
        private Helpers.Authentication _webAuthentication;
        private System.Windows.Forms.CheckBox checkBoxDownloadPodcasts;
        /// <summary>
        /// When true, a successful title fetch after a link change appends the title to the default
        /// folder.
        /// </summary>
        private bool _addFeedTitleToDestinationFolder;
        private System.Windows.Forms.CheckBox checkBoxTranslateFeed;
        /// <summary>
        /// Null for a new feed; otherwise the feed as it was before editing, which the checks on OK
        /// compare against.
        /// </summary>
        private RssFeed _originalFeedData;

        /// <summary>
        /// Returns the latest rebuilt instance, which is not the object passed to the constructor
        /// once UpdateFeed has run.
        /// </summary>
        public override Feed Feed
        {
            get { return _feed; }
        }
        /// <summary>
        /// New-feed constructor. _originalFeedData stays null, so closing with OK always checks
        /// both the folder and the feed.
        /// </summary>
        public FeedInfoUpdateForm(OutputInterface outlookBridge, Helpers.Proxy webProxy, Helpers.Authentication webAuthentication, bool addFeedTitleToDestinationFolder) : base ()
		{
			InitializeComponent();

            _outlookBridge = outlookBridge;
            _webProxy = webProxy;
            _webAuthentication = webAuthentication;
            _addFeedTitleToDestinationFolder = addFeedTitleToDestinationFolder;

			_feed = new RssFeed();
            // The proxy is chosen using the blank feed's link; UpdateFeed picks it again once a
            // link is entered.
            _feed.SetWebProxy(_webProxy.GetProxy(_webAuthentication, _feed.FeedHttpLink));

            _originalFeedData = null;

			AuthCustomGUI();
		}

		/// <summary>
		/// The given feed itself becomes _feed and receives the proxy below, so the caller's object
		/// is changed; the controls are then filled from it.
		/// </summary>
		public FeedInfoUpdateForm(OutputInterface outlookBridge, Helpers.Proxy webProxy, Helpers.Authentication webAuthentication, bool addFeedTitleToDestinationFolder, RssFeed feed) : base ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            _outlookBridge = outlookBridge;
            _webProxy = webProxy;
            _webAuthentication = webAuthentication;
            _addFeedTitleToDestinationFolder = addFeedTitleToDestinationFolder;
			_feed = feed;
            _feed.SetWebProxy(_webProxy.GetProxy(_webAuthentication, _feed.FeedHttpLink));

            // This snapshot lets the Closing handler skip the folder and network checks for fields
            // that did not change.
            _originalFeedData = (RssFeed)_feed.Clone();

			textBoxFeedTitle.Text = _feed.Title;
			textBoxFeedLink.Text = _feed.Link;
            // Text shows the folder path with backslashes; Tag keeps the raw path with
            // FolderSeperator, and only Tag is saved.
            textBoxDestFolder.Text = _feed.DestinationFolder.Replace(_outlookBridge.FolderSeperator, "\\");
            textBoxDestFolder.Tag = _feed.DestinationFolder;
			checkBoxEnabled.Checked = _feed.Enabled;
			checkBoxDownloadPageHTML.Checked = _feed.DownloadPageHTML;
            checkBoxDownloadPodcasts.Checked = _feed.DownloadPodcasts;
            checkBoxTranslateFeed.Checked = _feed.ShouldTranslate;
			switch (_feed.Authentication.Mode)
			{
                // UseGlobalSetting and None both select the None radio, so saving writes None and
                // UseGlobalSetting is not kept.
                case EAuthenticationMode.UseGlobalSetting:
                case EAuthenticationMode.None:
                    radioButtonAuthNone.Checked = true;
                    break;
				case EAuthenticationMode.Default:
                    radioButtonAuthDefault.Checked = true;
                    break;
				case EAuthenticationMode.Custom:
                    radioButtonAuthCustom.Checked = true;
                    break;
				default:
                    throw new Exception("Unhandled authentication mode");
			}
			// Both sign-in boxes are filled whatever the mode; AuthCustomGUI enables them only for
			// Custom.
			textBoxAuthCustomPassword.Text = _feed.Authentication.PlainTextPassword;
			textBoxAuthCustomUsername.Text = _feed.Authentication.Username;

            // Zero or a negative interval shows as an empty box, and UpdateFeed turns an empty box
            // back into 0.
            if (_feed.RefreshInterval > 0)
            {
                textBoxRefreshInterval.Text = _feed.RefreshInterval.ToString();
            }
            else
            {
                textBoxRefreshInterval.Text = "";
            }

			// Runs after the radio is set so the username and password boxes match the loaded
			// mode.
			AuthCustomGUI();
		}

		/// <summary>
		/// Reads every control into a new RssFeed and stores it in _feed, so anything still holding
		/// the earlier instance does not see later edits.
		/// </summary>
		private void UpdateFeed()
		{
			EAuthenticationMode authMode;
			// The radios are tested in this order; None starts checked in the designer.
			if (radioButtonAuthNone.Checked) authMode = EAuthenticationMode.None;
			else if (radioButtonAuthDefault.Checked) authMode = EAuthenticationMode.Default;
			else if (radioButtonAuthCustom.Checked) authMode = EAuthenticationMode.Custom;
			else throw new Exception("Unhandled authentication mode");
			
            string authPass;
			string authUser;
			// The typed username and password are passed for every mode, not just Custom.
			authPass = textBoxAuthCustomPassword.Text;
            authUser = textBoxAuthCustomUsername.Text;
            int refreshInterval = 0;
            // Example: "" gives 0 and " 300 " gives 300. The Validating handler limits typed
            // values to 60..86400.
            if (textBoxRefreshInterval.Text.Trim() == "")
            {
                refreshInterval = 0;
            }
            else
            {
                refreshInterval = int.Parse(textBoxRefreshInterval.Text.Trim());
            }

			// Builds a new feed that keeps FeedID. The destination comes from Tag, not from the
			// display text.
			_feed = new RssFeed(_feed.FeedID, textBoxFeedLink.Text, textBoxFeedTitle.Text, (string)textBoxDestFolder.Tag, checkBoxEnabled.Checked, refreshInterval, new Authentication(authMode, authUser, authPass), checkBoxDownloadPageHTML.Checked, checkBoxDownloadPodcasts.Checked, checkBoxTranslateFeed.Checked);
            // The new instance has no proxy yet, so it is set again for the current link.
            _feed.SetWebProxy(_webProxy.GetProxy(_webAuthentication, _feed.FeedHttpLink));
		}

		/// <summary>
		/// Enables the username and password boxes only while Custom is checked; the constructors
		/// and all three radio handlers call it so the boxes follow the mode.
		/// </summary>
		private void AuthCustomGUI()
		{
			if (radioButtonAuthCustom.Checked)
			{
				textBoxAuthCustomPassword.Enabled = true;
				textBoxAuthCustomUsername.Enabled = true;
			} 
			else 
			{
				textBoxAuthCustomPassword.Enabled = false;
				textBoxAuthCustomUsername.Enabled = false;
			}

		}

		/// <returns>True if data downloaded successfully</returns>
		private bool DownloadFeedTitle()
		{
			bool returnVal = true;
            // The fetch runs on the UI thread, so the whole form is disabled and a wait cursor is
            // shown until it returns.
            Enabled = false;
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Rebuilds _feed first so the fetch uses the link and sign-in values typed now.
				UpdateFeed();
                // On success, the fetched title overwrites whatever title was typed.
                textBoxFeedTitle.Text = _feed.DownloadFeedTitle();
                returnVal = true;
			} 
			catch(Exception err)
			{
                // The user sees a short message, while the log gets the full exception text.
                System.Windows.Forms.MessageBox.Show("Failed to retrieve title from feed", "Error");
                string msg = string.Format("Failed to retrieve title from feed : {0}", err.ToString());
                log.Info(msg);
                returnVal = false;
			}
            // The catch absorbs every failure, so the form and cursor are always restored here.
            Enabled = true;
			Cursor.Current = oldCursor;
			return returnVal;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeedInfoUpdateForm));
            this.textBoxFeedLink = new System.Windows.Forms.TextBox();
            this.buttonGetTitleFromFeed = new System.Windows.Forms.Button();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxFeedTitle = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.checkBoxTranslateFeed = new System.Windows.Forms.CheckBox();
            this.checkBoxDownloadPodcasts = new System.Windows.Forms.CheckBox();
            this.checkBoxDownloadPageHTML = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxRefreshInterval = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.buttonBrowseDestFolder = new System.Windows.Forms.Button();
            this.textBoxDestFolder = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonClearHistory = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxAuthCustomPassword = new System.Windows.Forms.TextBox();
            this.textBoxAuthCustomUsername = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButtonAuthCustom = new System.Windows.Forms.RadioButton();
            this.radioButtonAuthNone = new System.Windows.Forms.RadioButton();
            this.radioButtonAuthDefault = new System.Windows.Forms.RadioButton();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxFeedLink
            // 
            resources.ApplyResources(this.textBoxFeedLink, "textBoxFeedLink");
            this.textBoxFeedLink.Name = "textBoxFeedLink";
            this.textBoxFeedLink.Validated += new System.EventHandler(this.textBoxFeedLink_Validated);
            // 
            // buttonGetTitleFromFeed
            // 
            resources.ApplyResources(this.buttonGetTitleFromFeed, "buttonGetTitleFromFeed");
            this.buttonGetTitleFromFeed.Name = "buttonGetTitleFromFeed";
            this.buttonGetTitleFromFeed.Click += new System.EventHandler(this.buttonGetTitleFromFeed_Click);
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.Checked = true;
            this.checkBoxEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxEnabled, "checkBoxEnabled");
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxFeedTitle
            // 
            resources.ApplyResources(this.textBoxFeedTitle, "textBoxFeedTitle");
            this.textBoxFeedTitle.Name = "textBoxFeedTitle";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Tag = "Misc";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.checkBoxTranslateFeed);
            this.tabPage1.Controls.Add(this.checkBoxDownloadPodcasts);
            this.tabPage1.Controls.Add(this.checkBoxDownloadPageHTML);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.textBoxRefreshInterval);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.buttonBrowseDestFolder);
            this.tabPage1.Controls.Add(this.textBoxDestFolder);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.checkBoxEnabled);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.textBoxFeedTitle);
            this.tabPage1.Controls.Add(this.textBoxFeedLink);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.buttonGetTitleFromFeed);
            this.tabPage1.Controls.Add(this.buttonClearHistory);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
            // 
            // checkBoxTranslateFeed
            // 
            resources.ApplyResources(this.checkBoxTranslateFeed, "checkBoxTranslateFeed");
            this.checkBoxTranslateFeed.Name = "checkBoxTranslateFeed";
            // 
            // checkBoxDownloadPodcasts
            // 
            resources.ApplyResources(this.checkBoxDownloadPodcasts, "checkBoxDownloadPodcasts");
            this.checkBoxDownloadPodcasts.Name = "checkBoxDownloadPodcasts";
            // 
            // checkBoxDownloadPageHTML
            // 
            resources.ApplyResources(this.checkBoxDownloadPageHTML, "checkBoxDownloadPageHTML");
            this.checkBoxDownloadPageHTML.Name = "checkBoxDownloadPageHTML";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxRefreshInterval
            // 
            resources.ApplyResources(this.textBoxRefreshInterval, "textBoxRefreshInterval");
            this.textBoxRefreshInterval.Name = "textBoxRefreshInterval";
            this.textBoxRefreshInterval.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxRefreshInterval_Validating);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // buttonBrowseDestFolder
            // 
            resources.ApplyResources(this.buttonBrowseDestFolder, "buttonBrowseDestFolder");
            this.buttonBrowseDestFolder.Name = "buttonBrowseDestFolder";
            this.buttonBrowseDestFolder.Click += new System.EventHandler(this.buttonBrowseDestFolder_Click);
            // 
            // textBoxDestFolder
            // 
            resources.ApplyResources(this.textBoxDestFolder, "textBoxDestFolder");
            this.textBoxDestFolder.Name = "textBoxDestFolder";
            this.textBoxDestFolder.ReadOnly = true;
            this.textBoxDestFolder.TabStop = false;
            this.textBoxDestFolder.Tag = "";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonClearHistory
            // 
            resources.ApplyResources(this.buttonClearHistory, "buttonClearHistory");
            this.buttonClearHistory.Name = "buttonClearHistory";
            this.buttonClearHistory.Click += new System.EventHandler(this.buttonClearHistory_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.textBoxAuthCustomPassword);
            this.tabPage2.Controls.Add(this.textBoxAuthCustomUsername);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.radioButtonAuthCustom);
            this.tabPage2.Controls.Add(this.radioButtonAuthNone);
            this.tabPage2.Controls.Add(this.radioButtonAuthDefault);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Red;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxAuthCustomPassword
            // 
            resources.ApplyResources(this.textBoxAuthCustomPassword, "textBoxAuthCustomPassword");
            this.textBoxAuthCustomPassword.Name = "textBoxAuthCustomPassword";
            // 
            // textBoxAuthCustomUsername
            // 
            resources.ApplyResources(this.textBoxAuthCustomUsername, "textBoxAuthCustomUsername");
            this.textBoxAuthCustomUsername.Name = "textBoxAuthCustomUsername";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // radioButtonAuthCustom
            // 
            resources.ApplyResources(this.radioButtonAuthCustom, "radioButtonAuthCustom");
            this.radioButtonAuthCustom.Name = "radioButtonAuthCustom";
            this.radioButtonAuthCustom.CheckedChanged += new System.EventHandler(this.radioButtonAuthCustom_CheckedChanged);
            // 
            // radioButtonAuthNone
            // 
            this.radioButtonAuthNone.Checked = true;
            resources.ApplyResources(this.radioButtonAuthNone, "radioButtonAuthNone");
            this.radioButtonAuthNone.Name = "radioButtonAuthNone";
            this.radioButtonAuthNone.TabStop = true;
            this.radioButtonAuthNone.CheckedChanged += new System.EventHandler(this.radioButtonAuthNone_CheckedChanged);
            // 
            // radioButtonAuthDefault
            // 
            resources.ApplyResources(this.radioButtonAuthDefault, "radioButtonAuthDefault");
            this.radioButtonAuthDefault.Name = "radioButtonAuthDefault";
            this.radioButtonAuthDefault.CheckedChanged += new System.EventHandler(this.radioButtonAuthDefault_CheckedChanged);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // FeedInfoUpdateForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FeedInfoUpdateForm";
            this.Load += new System.EventHandler(this.FeedInfoUpdate_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FeedInfoUpdateForm_Closing);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Puts the cursor in the link box when the box starts empty, as it does for a new feed.
		/// </summary>
		private void FeedInfoUpdate_Load(object sender, System.EventArgs e)
		{
            if (textBoxFeedLink.Text == "")
            {
                ActiveControl = textBoxFeedLink;
            }
		}

		private void buttonBrowseDestFolder_Click(object sender, System.EventArgs e)
		{
			// A null result means nothing was picked, and the previous folder stays.
			string newFolder = _outlookBridge.PickFolder();
			
			// Form seemed to lose focus after folder selection
			this.Activate();
			
			if (newFolder != null)
			{
				// Display text and Tag are both replaced, so they describe the same folder.
				textBoxDestFolder.Text = newFolder.Replace(_outlookBridge.FolderSeperator, "\\");
				textBoxDestFolder.Tag = newFolder;
			}
		}

		private void buttonGetTitleFromFeed_Click(object sender, System.EventArgs e)
		{
			// The bool result is not needed here, because a failure already shows its own message.
			DownloadFeedTitle();
		}

		/// <summary>
		/// Runs on every close. A Cancel result, as set by the Cancel button, skips all checks;
		/// otherwise the checks below may set e.Cancel to keep the dialog open.
		/// </summary>
		private void FeedInfoUpdateForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult == DialogResult.Cancel)
			{
				return;
			}

			// Rebuilds _feed from the controls so the checks and the Feed property see the edited
			// values, even when a check then keeps the dialog open.
			UpdateFeed();

            // The folder is checked only for a new feed or when its raw path changed.
            if (null == _originalFeedData ||
                _originalFeedData.DestinationFolder != _feed.DestinationFolder)
            {
                if (!_outlookBridge.IsValidFolderForMessages(_feed.DestinationFolder))
                {
                    System.Windows.Forms.MessageBox.Show("Failed to validate destination folder: " + _feed.DestinationFolder);
                    // Cancelling the close keeps the dialog open for correction.
                    e.Cancel = true;
                    return;
                }
            }

			// To speed things up and reduce network use, only verify feed has valid data if not null and if the feed link or authentication have changed

            if (null == _originalFeedData ||
                _feed.Link != _originalFeedData.Link ||
                !_feed.Authentication.Equals(_originalFeedData.Authentication))
            {
                // The form is locked while the network check runs and unlocked on both the failure
                // and success paths.
                Enabled = false;
                string errMsg;
                Cursor oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                // ValidateFeed fills errMsg, which is shown to the user when it returns false.
                if (!_feed.ValidateFeed(out errMsg))
                {
                    System.Windows.Forms.MessageBox.Show("Unable to read feed from link.\n" + errMsg, "Error");
                    e.Cancel = true;
                    Enabled = true;
                    Cursor.Current = oldCursor;
                    return;
                }
                Enabled = true;
                Cursor.Current = oldCursor;
            }
		}

		/// <summary>
		/// All three radios react the same way, since any change of selection can enter or leave
		/// Custom.
		/// </summary>
		private void radioButtonAuthDefault_CheckedChanged(object sender, System.EventArgs e)
		{
			AuthCustomGUI();
		}

		private void radioButtonAuthCustom_CheckedChanged(object sender, System.EventArgs e)
		{
			AuthCustomGUI();
		}

		private void radioButtonAuthNone_CheckedChanged(object sender, System.EventArgs e)
		{
			AuthCustomGUI();
		}

		/// <summary>
		/// Runs when focus leaves the link box after it has validated.
		/// </summary>
		private void textBoxFeedLink_Validated(object sender, System.EventArgs e)
		{
            // An empty or unchanged link skips the title fetch and leaves the folder as it is.
            if (textBoxFeedLink.Text == "") {
                return;
            }
            // _feed.Link is the link of the last rebuilt feed. Once a fetch has rebuilt _feed with
            // this text, a second visit to the box returns here.
            if (textBoxFeedLink.Text == _feed.Link) {
                // No change
                return;
            }
            // The box is rewritten with FixUrl's result before the fetch, so both UpdateFeed and
            // the unchanged check above see the fixed link.
            textBoxFeedLink.Text = NetHelper.FixUrl(textBoxFeedLink.Text);
            // Both branches below overwrite the destination, so a changed link always replaces a
            // folder picked earlier.
            string defaultFolder = _outlookBridge.GetDefaultFolder();

            // DownloadFeedTitle runs first, so the title is fetched even when the flag is false.
            if (this.DownloadFeedTitle() && _addFeedTitleToDestinationFolder)
            {
                // Example: default "X", separator "/" and title "News" store "X/News" in Tag,
                // shown as "X\News".
                textBoxDestFolder.Text = defaultFolder + _outlookBridge.FolderSeperator + textBoxFeedTitle.Text;
                textBoxDestFolder.Tag = defaultFolder + _outlookBridge.FolderSeperator + textBoxFeedTitle.Text;
            }
            else
            {
                // Used when the fetch failed or when titles are not added to the folder.
                textBoxDestFolder.Text = defaultFolder;
                textBoxDestFolder.Tag = defaultFolder;
            }
            // Converts only the display copy; Tag keeps FolderSeperator.
            textBoxDestFolder.Text = textBoxDestFolder.Text.Replace(_outlookBridge.FolderSeperator, "\\");
		}

		private void tabPage1_Click(object sender, System.EventArgs e)
		{
		
		}

        /// <summary>
        /// Setting e.Cancel keeps focus in the box until the value is empty or in range.
        /// </summary>
        private void textBoxRefreshInterval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The trimmed text is written back so the box matches what UpdateFeed parses.
            textBoxRefreshInterval.Text = textBoxRefreshInterval.Text.Trim();
            if (textBoxRefreshInterval.Text == "")
            {
                return;
            }
            try
            {
                int nInterval = int.Parse(textBoxRefreshInterval.Text);
                // Both bounds are inclusive, so MIN_REFRESH_INTERVAL and MAX_REFRESH_INTERVAL
                // themselves pass.
                if (nInterval < Feed.MIN_REFRESH_INTERVAL || nInterval > Feed.MAX_REFRESH_INTERVAL)
                {
                    string msg = string.Format(StringHelper.GetResourceString(StringHelper.REFRESH_INTERVAL_MUST_BE),
                        Feed.MIN_REFRESH_INTERVAL, Feed.MAX_REFRESH_INTERVAL);
                    GuiHelper.MessageBox(msg);
                    e.Cancel = true;
                    return;
                }
            } catch
            {
                // Reached when int.Parse rejects the text, for example letters or a number too
                // large for an int.
                GuiHelper.MessageBox(StringHelper.GetResourceString(StringHelper.REFRESH_INTERVAL_MUST_BE_INTEGER));
                e.Cancel = true;
            }
        }

        private void buttonClearHistory_Click(object sender, System.EventArgs e)
        {
            DialogResult res = MessageBox.Show(StringHelper.GetResourceString(StringHelper.ARE_YOU_SURE),
                "GalriNo", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
            // Only Yes clears the history; No and Cancel do nothing.
            if (res == DialogResult.Yes)
            {
                // The button is disabled while the delete runs and re-enabled afterwards, whether
                // or not it threw.
                buttonClearHistory.Enabled = false;
                try
                {
                    // If the delete throws, RemoveCacheEntry is skipped as well.
                    IOHelper.ForceDelete(_feed.FeedCacheFileName);
                    // this.Feed returns _feed, so the cache file and the cache entry belong to the
                    // same FeedID, which every rebuild keeps.
                    WebCacheHandler.Instance.RemoveCacheEntry(this.Feed.FeedID);
                }
                catch { } // if this happens it means the history had never been cleared (and the file didn't exist) - so no worries!
                buttonClearHistory.Enabled = true;
            }
        }
	}
}
