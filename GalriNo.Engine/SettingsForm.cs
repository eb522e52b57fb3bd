/*
 * A settings dialog that copies an AppConfiguration into its controls when it is built, lets the
 * user edit general, language, proxy and authentication options, and writes the controls back into
 * the same object and saves it on Apply or OK. The constructor fills both language lists, calls
 * LoadAppConfig, and then calls UpdateAuthGUI and UpdateProxyGUI. Each radio button's handler
 * re-runs one of those two methods to enable or disable the fields that depend on it.
 * UpdateAppConfig reads every control, builds fresh Proxy and Authentication objects through
 * GetProxyFromGUI and GetAuthFromGUI, and calls Save. Validating handlers on three numeric boxes
 * reject text that the later int.Parse calls could not read. Cancel has no click handler, so it
 * never reaches UpdateAppConfig, although anything saved earlier with Apply stays saved.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using System.Globalization;

using System.Net;

using GalriNo.InputInterface;
using GalriNo.InputTypes;

using GalriNo.Helpers;

namespace GalriNo.Engine
{
	/// <summary>
	/// Dialog that edits an AppConfiguration in place and saves it on Apply or OK.
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Label labelRefreshInterval;
		private System.Windows.Forms.TextBox textBoxRefreshInterval;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBoxProxy;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox textBoxProxyCustomPort;
    private System.Windows.Forms.TextBox textBoxProxyCustomAddress;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.RadioButton radioButtonProxyCustom;
    private System.Windows.Forms.RadioButton radioButtonProxyDefault;
    private System.Windows.Forms.RadioButton radioButtonProxyNone;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.CheckBox checkBoxDisableErrorEmails;
    /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

    /// <summary>
    /// Supplies the folder captured as originalBaseFolder in the constructor and the folder picker
    /// used by the browse button.
    /// </summary>
    private GalriNo.InputInterface.OutputInterface _outputInterface;
    private TextBox    textBoxDefaultFolder;
    private Button     buttonBrowseDefaultFolder;
    private Button     buttonTestConnection;
    private RadioButton radioButtonAuthCustom;
    private RadioButton radioButtonAuthDefault;
    private RadioButton radioButtonAuthNone;
    private Button     buttonCancel;
    private Button     buttonOk;
    private Button     buttonApply;
    private CheckBox   checkBoxBypassForLocalAddresses;
    private TextBox    textBoxAuthPassword;
    private TextBox    textBoxAuthUsername;
    private Label      label6;
    /// <summary>
    /// The configuration object handed in by the caller. UpdateAppConfig assigns its properties one
    /// by one and then calls its Save.
    /// </summary>
    private AppConfiguration _appConfig;
    private CheckBox   checkBoxDontRefreshWhenOffline;
    private CheckBox   checkBoxAddFeedTitleToDefaultFeedFolder;
    private TextBox    textBoxTimeBeforeFirstRefresh;
    private Label      label5;
    private Label      label9;
    private CheckBox   checkBoxRediredtLinks;
    private RadioButton radioButtonProxyAutoConfigURL;
    private TextBox     textBoxProxyAutoConfigURL;
    private ComboBox comboBoxLanguage;
    private Label    labelLanguage;
    private ComboBox comboBoxTranslateToLanguage;
    private Label    labelTranslateToLanguage;
    /// <summary>
    /// Set once in the constructor and never updated afterwards, even when Apply or OK saves a
    /// different folder.
    /// </summary>
    private string originalBaseFolder;

    /// <summary>
    /// The value of the base folder directory when the form was opened.
    /// </summary>
    public string OriginalBaseFolder
    {
      get
      {
        return originalBaseFolder;
      }
    }

    /// <summary>
    /// Site that is accessed in order to test the connections.
    /// </summary>
    private string TEST_PROXY_SITE  = "http://www.google.com";

    /// <summary>
    /// Builds both language lists, loads appConfig into the controls, then sets which proxy and
    /// auth fields are enabled.
    /// </summary>
    public SettingsForm(GalriNo.InputInterface.OutputInterface outputInterface, AppConfiguration appConfig)
    {
      // Must run first, because it creates every control that the rest of the constructor fills or
      // reads.
      InitializeComponent();

      _outputInterface = outputInterface;
      _appConfig       = appConfig;

      // Captured before any edit so callers can compare it with the folder after the dialog saves.
      originalBaseFolder = _outputInterface.GetDefaultFolder();

      // This list is not sorted, so the entry with no culture stays at index 0. It is the fallback
      // when no entry matches _appConfig.Lang.
      comboBoxLanguage.Items.Add(new LanguageCombo(null));
      // These three entries follow the culture-less entry at index 0, so their indexes are 1 to 3.
      comboBoxLanguage.Items.Add(new LanguageCombo(new CultureInfo("en")));
      comboBoxLanguage.Items.Add(new LanguageCombo(new CultureInfo("de")));
      comboBoxLanguage.Items.Add(new LanguageCombo(new CultureInfo("sv")));

      // Entries are matched and saved by culture name, so "zh-CN" and "zh-TW" stay separate
      // choices.
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("ar")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("bg")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("zh-CN")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("zh-TW")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("hr")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("cs")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("da")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("nl")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("en")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("fi")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("fr")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("de")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("el")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("hi")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("it")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("ja")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("ko")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("no")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("pl")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("pt")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("ro")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("ru")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("es")));
      comboBoxTranslateToLanguage.Items.Add(new LanguageCombo(new CultureInfo("sv")));
      // Sorting reorders the items, so the order of the Add calls does not fix their indexes.
      comboBoxTranslateToLanguage.Sorted = true;

      // Runs only after both lists are filled, because it selects entries by index. It can throw
      // for an unhandled authentication mode as well as for a proxy mode.
      LoadAppConfig();

      // Called directly because the designer sets Checked before it attaches the CheckedChanged
      // handlers. Loading a mode that is already checked fires no event either, so without these
      // calls the Enabled state of the fields would never be set.
      UpdateAuthGUI();
      UpdateProxyGUI();
    }

    /// <summary>
    /// Copies each setting into its control. The reverse copy is in UpdateAppConfig, so any setting
    /// added here needs a matching line there.
    /// </summary>
    private void LoadAppConfig()
    {
      // A stored value of 0 or less shows as empty, and an empty box is saved as 600. Such a value
      // therefore becomes 600 on the next save.
      if (_appConfig.RefreshInterval > 0)
      {
        textBoxRefreshInterval.Text = _appConfig.RefreshInterval.ToString();
      }
      else 
      {
        textBoxRefreshInterval.Text = "";
      }

      checkBoxRediredtLinks.Checked                   = _appConfig.RedirectLinksThruGalriNoSite;
      // Shown as stored, with no check against the 5 to 86400 range. That check runs only in this
      // box's Validating handler.
      textBoxTimeBeforeFirstRefresh.Text              = _appConfig.TimeBeforeFirstRefresh.ToString();
      // The checkbox is the inverse of SendErrorEmails, and UpdateAppConfig inverts it back.
      checkBoxDisableErrorEmails.Checked              = !_appConfig.SendErrorEmails;
      checkBoxAddFeedTitleToDefaultFeedFolder.Checked = _appConfig.AddFeedTitleToDefaultFeedFolder;


      // A null directory shows as empty and is saved back as an empty string, not null.
      textBoxDefaultFolder.Text = "";
      if (_appConfig.DefaultDestinationDirectory != null)
      {
        textBoxDefaultFolder.Text = _appConfig.DefaultDestinationDirectory;
      }
        
      checkBoxDontRefreshWhenOffline.Checked = _appConfig.DontRefreshWhenOffline;      


      // Now for proxy.
      //---------------
      switch (_appConfig.Proxy.Mode)
      {
        case EProxyMode.None:
          radioButtonProxyNone.Checked = true;
          break;
        case EProxyMode.Default:
          radioButtonProxyDefault.Checked = true;
          break;
        case EProxyMode.Custom:
          radioButtonProxyCustom.Checked = true;
          break;
        case EProxyMode.AutoConfigURL:
          radioButtonProxyAutoConfigURL.Checked = true;
          break;
        default:
          // LoadAppConfig runs in the constructor, so a mode outside the handled values makes
          // construction throw.
          throw new ArgumentException(StringHelper.GetResourceString("NotProceeded"));
      }

      // Custom
      //-------
      textBoxProxyCustomAddress.Text = _appConfig.Proxy.Address;
      // Example: a port of 8080 shows as "8080", and 0 or -1 shows as an empty box.
      if (_appConfig.Proxy.Port > 0)
      {
        textBoxProxyCustomPort.Text = _appConfig.Proxy.Port.ToString();
      }
      else 
      {
        textBoxProxyCustomPort.Text = "";
      }

      checkBoxBypassForLocalAddresses.Checked = _appConfig.Proxy.BypassForLocalAddresses;

      // Autoconfig url
      //---------------

      textBoxProxyAutoConfigURL.Text = _appConfig.Proxy.AutoConfigUrl;

      //
      // Now for Auth.
      //--------------
      switch (_appConfig.Authentication.Mode)
      {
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
          // Same rule as the proxy switch: an unhandled authentication mode makes construction
          // throw.
          throw new ArgumentException(StringHelper.GetResourceString("NotProceeded"));
      }

      textBoxAuthPassword.Text = _appConfig.Authentication.PlainTextPassword;
      textBoxAuthUsername.Text = _appConfig.Authentication.Username;

      // Language
      //---------

      comboBoxLanguage.SelectedIndex = 0;
      // There is no break, so the last matching entry wins.
      for (int i=0;i<comboBoxLanguage.Items.Count;i++)
      {
        if (LanguageCombo.EqualCultureInfo(((LanguageCombo)comboBoxLanguage.Items[i]).Culture, _appConfig.Lang))
        {
          comboBoxLanguage.SelectedIndex = i;
        }
      }


      // TranslateToLang
      //---------
      comboBoxTranslateToLanguage.SelectedIndex = 0;
      // Index 0, set just above, is whichever entry sorts first. It stays selected when
      // TranslateToLang matches no culture name, including when TranslateToLang is null.
      for (int i=0;i<comboBoxTranslateToLanguage.Items.Count;i++)
      {
        // Matches on the culture name string, such as "zh-CN", which is the same form
        // UpdateAppConfig writes back.
        if (((LanguageCombo)comboBoxTranslateToLanguage.Items[i]).Culture.ToString() == _appConfig.TranslateToLang)
        {
          comboBoxTranslateToLanguage.SelectedIndex = i;
        }
      }
    }

    /// <summary>
    /// Enables only the fields used by the checked proxy mode: address, port and bypass for Custom,
    /// and the URL box for AutoConfigURL. None and Default leave all of them disabled.
    /// </summary>
    private void UpdateProxyGUI()
    {
      // Custom..
      if (radioButtonProxyCustom.Checked == true)
      {
        textBoxProxyCustomAddress.Enabled      = true;
        textBoxProxyCustomPort.Enabled         = true;
        checkBoxBypassForLocalAddresses.Enabled = true
          ;
      }
      else 
      {
        textBoxProxyCustomAddress.Enabled      = false;
        textBoxProxyCustomPort.Enabled         = false;
        checkBoxBypassForLocalAddresses.Enabled = false;
      }

      // AutoConfigURL
      if (radioButtonProxyAutoConfigURL.Checked == true)
      {
        textBoxProxyAutoConfigURL.Enabled = true;
      }
      else 
      {
        textBoxProxyAutoConfigURL.Enabled = false;
      }
    }

    /// <summary>
    /// Username and password are enabled only when Custom authentication is checked. None and
    /// Default disable both.
    /// </summary>
    private void UpdateAuthGUI()
    {
      if (radioButtonAuthCustom.Checked == true)
      {
        textBoxAuthUsername.Enabled = true;
        textBoxAuthPassword.Enabled = true;
      }
      else 
      {
        textBoxAuthUsername.Enabled = false;
        textBoxAuthPassword.Enabled = false;
      }
    }

    /// <summary>
    /// Builds a new Proxy from the controls without touching _appConfig, so the connection test can
    /// try edits that are not saved.
    /// </summary>
    private Proxy GetProxyFromGUI()
    {
      EProxyMode mode;

      // The designer checks Default in each group, so one button is normally checked and the final
      // else is not expected.
      if (radioButtonProxyNone.Checked == true)
      {
        mode = EProxyMode.None;
      }
      else if (radioButtonProxyDefault.Checked == true)
      {
        mode = EProxyMode.Default;
      }
      else if (radioButtonProxyCustom.Checked == true)
      {
        mode = EProxyMode.Custom;
      }
      else if (radioButtonProxyAutoConfigURL.Checked == true)
      {
        mode = EProxyMode.AutoConfigURL;
      }
      else 
      {
        // This is a plain Exception, unlike the ArgumentException in LoadAppConfig. Within this
        // class, only the connection test catches it.
        throw new Exception(StringHelper.GetResourceString("NotProceeded"));
      }

      // An empty port means 0, which LoadAppConfig shows as empty again. The port box's
      // Validating handler lets only whole numbers through to int.Parse.
      int port = 0;
      if (textBoxProxyCustomPort.Text.Trim() != "")
      {
        port = int.Parse(textBoxProxyCustomPort.Text.Trim());
      }
      

      // Address, port, bypass flag and auto-config URL are kept whatever the mode. Text in
      // disabled fields survives a mode change.
      return new Proxy(
        mode,
        textBoxProxyCustomAddress.Text,
        port,
        checkBoxBypassForLocalAddresses.Checked, 
        textBoxProxyAutoConfigURL.Text);
    }

    /// <summary>
    /// Follows the same pattern as GetProxyFromGUI for the authentication group, where the designer
    /// checks Default.
    /// </summary>
    private Authentication GetAuthFromGUI()
    {
      EAuthenticationMode mode;

      if (radioButtonAuthNone.Checked == true)
      {
        mode = EAuthenticationMode.None;
      }
      else if (radioButtonAuthDefault.Checked == true)
      {
        mode = EAuthenticationMode.Default;
      }
      else if (radioButtonAuthCustom.Checked == true)
      {
        mode = EAuthenticationMode.Custom;
      }
      else 
      {
        throw new Exception(StringHelper.GetResourceString("NotProceeded"));
      }

      
      // Username and password are passed whatever the mode. They are only disabled in the dialog,
      // not cleared.
      return new Authentication(mode, textBoxAuthUsername.Text, textBoxAuthPassword.Text);
    }

    // Updates the Values.
    //--------------------
    private void UpdateAppConfig()
    {
      // The box is read-only, so its text comes either from loading or from the browse button. An
      // empty box saves as an empty string.
      _appConfig.DefaultDestinationDirectory        = textBoxDefaultFolder.Text;
      _appConfig.SendErrorEmails                    = !checkBoxDisableErrorEmails.Checked;
      _appConfig.RedirectLinksThruGalriNoSite     =  checkBoxRediredtLinks.Checked;
      _appConfig.AddFeedTitleToDefaultFeedFolder    =  checkBoxAddFeedTitleToDefaultFeedFolder.Checked;


      // An empty box saves as 5, the lower bound the validator accepts.
      int timeBeforeFirstRefresh = 5;
      // Example: " 30 " trims to "30" and saves as 30.
      if (textBoxTimeBeforeFirstRefresh.Text.Trim() != "")
      {
        timeBeforeFirstRefresh = int.Parse(textBoxTimeBeforeFirstRefresh.Text.Trim());
      }
      _appConfig.TimeBeforeFirstRefresh = timeBeforeFirstRefresh;

      // An empty box saves as 600. The validator checks the 60 to 86400 range only when text is
      // present.
      int refreshInterval = 600;
      if (textBoxRefreshInterval.Text.Trim() != "")
      {
        // Example: "900" saves as 900. The range is not checked here. Only the Validating handler
        // checks it.
        refreshInterval = int.Parse(textBoxRefreshInterval.Text.Trim());
      }
      _appConfig.RefreshInterval = refreshInterval;

      _appConfig.DontRefreshWhenOffline =  checkBoxDontRefreshWhenOffline.Checked;


      // If GetProxyFromGUI throws, the fields assigned above stay changed on _appConfig and Save
      // is not reached.
      _appConfig.Proxy               = GetProxyFromGUI();
      _appConfig.Authentication      = GetAuthFromGUI();
      // Both casts need a selected item. LoadAppConfig always selects index 0 or a match in the
      // non-empty lists, and the DropDownList style prevents typed text. TranslateToLang is
      // written as the culture name that the load loop compares against.
      _appConfig.CultureInfo         = ((LanguageCombo)comboBoxLanguage.SelectedItem).Culture;
      _appConfig.TranslateToLang     = ((LanguageCombo)comboBoxTranslateToLanguage.SelectedItem).Culture.ToString();
      // Runs last, after every property is assigned. Apply and OK both reach Save only through
      // this method.
      _appConfig.Save();
    }
    


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // components is never assigned by InitializeComponent, so it stays null here unless set
      // elsewhere, and the null check skips its disposal.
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.comboBoxTranslateToLanguage = new System.Windows.Forms.ComboBox();
      this.labelTranslateToLanguage = new System.Windows.Forms.Label();
      this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
      this.labelLanguage = new System.Windows.Forms.Label();
      this.checkBoxRediredtLinks = new System.Windows.Forms.CheckBox();
      this.label9 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.textBoxTimeBeforeFirstRefresh = new System.Windows.Forms.TextBox();
      this.checkBoxAddFeedTitleToDefaultFeedFolder = new System.Windows.Forms.CheckBox();
      this.checkBoxDontRefreshWhenOffline = new System.Windows.Forms.CheckBox();
      this.checkBoxDisableErrorEmails = new System.Windows.Forms.CheckBox();
      this.label4 = new System.Windows.Forms.Label();
      this.buttonBrowseDefaultFolder = new System.Windows.Forms.Button();
      this.textBoxDefaultFolder = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.textBoxRefreshInterval = new System.Windows.Forms.TextBox();
      this.labelRefreshInterval = new System.Windows.Forms.Label();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.buttonTestConnection = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.textBoxAuthPassword = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.textBoxAuthUsername = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.radioButtonAuthCustom = new System.Windows.Forms.RadioButton();
      this.radioButtonAuthNone = new System.Windows.Forms.RadioButton();
      this.radioButtonAuthDefault = new System.Windows.Forms.RadioButton();
      this.groupBoxProxy = new System.Windows.Forms.GroupBox();
      this.textBoxProxyAutoConfigURL = new System.Windows.Forms.TextBox();
      this.radioButtonProxyAutoConfigURL = new System.Windows.Forms.RadioButton();
      this.checkBoxBypassForLocalAddresses = new System.Windows.Forms.CheckBox();
      this.textBoxProxyCustomAddress = new System.Windows.Forms.TextBox();
      this.radioButtonProxyNone = new System.Windows.Forms.RadioButton();
      this.radioButtonProxyDefault = new System.Windows.Forms.RadioButton();
      this.radioButtonProxyCustom = new System.Windows.Forms.RadioButton();
      this.label7 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.textBoxProxyCustomPort = new System.Windows.Forms.TextBox();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOk = new System.Windows.Forms.Button();
      this.buttonApply = new System.Windows.Forms.Button();
      this.tabControl1.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.groupBoxProxy.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.AccessibleDescription = null;
      this.tabControl1.AccessibleName = null;
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.BackgroundImage = null;
      this.tabControl1.Controls.Add(this.tabPage1);
      this.tabControl1.Controls.Add(this.tabPage2);
      this.tabControl1.Font = null;
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      // 
      // tabPage1
      // 
      this.tabPage1.AccessibleDescription = null;
      this.tabPage1.AccessibleName = null;
      resources.ApplyResources(this.tabPage1, "tabPage1");
      this.tabPage1.BackgroundImage = null;
      this.tabPage1.Controls.Add(this.comboBoxTranslateToLanguage);
      this.tabPage1.Controls.Add(this.labelTranslateToLanguage);
      this.tabPage1.Controls.Add(this.comboBoxLanguage);
      this.tabPage1.Controls.Add(this.labelLanguage);
      this.tabPage1.Controls.Add(this.checkBoxRediredtLinks);
      this.tabPage1.Controls.Add(this.label9);
      this.tabPage1.Controls.Add(this.label5);
      this.tabPage1.Controls.Add(this.textBoxTimeBeforeFirstRefresh);
      this.tabPage1.Controls.Add(this.checkBoxAddFeedTitleToDefaultFeedFolder);
      this.tabPage1.Controls.Add(this.checkBoxDontRefreshWhenOffline);
      this.tabPage1.Controls.Add(this.checkBoxDisableErrorEmails);
      this.tabPage1.Controls.Add(this.label4);
      this.tabPage1.Controls.Add(this.buttonBrowseDefaultFolder);
      this.tabPage1.Controls.Add(this.textBoxDefaultFolder);
      this.tabPage1.Controls.Add(this.label1);
      this.tabPage1.Controls.Add(this.textBoxRefreshInterval);
      this.tabPage1.Controls.Add(this.labelRefreshInterval);
      this.tabPage1.Font = null;
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.UseVisualStyleBackColor = true;
      // 
      // comboBoxTranslateToLanguage
      // 
      this.comboBoxTranslateToLanguage.AccessibleDescription = null;
      this.comboBoxTranslateToLanguage.AccessibleName = null;
      resources.ApplyResources(this.comboBoxTranslateToLanguage, "comboBoxTranslateToLanguage");
      this.comboBoxTranslateToLanguage.BackgroundImage = null;
      this.comboBoxTranslateToLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxTranslateToLanguage.Font = null;
      this.comboBoxTranslateToLanguage.FormattingEnabled = true;
      this.comboBoxTranslateToLanguage.Name = "comboBoxTranslateToLanguage";
      // 
      // labelTranslateToLanguage
      // 
      this.labelTranslateToLanguage.AccessibleDescription = null;
      this.labelTranslateToLanguage.AccessibleName = null;
      resources.ApplyResources(this.labelTranslateToLanguage, "labelTranslateToLanguage");
      this.labelTranslateToLanguage.Font = null;
      this.labelTranslateToLanguage.Name = "labelTranslateToLanguage";
      // 
      // comboBoxLanguage
      // 
      this.comboBoxLanguage.AccessibleDescription = null;
      this.comboBoxLanguage.AccessibleName = null;
      resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
      this.comboBoxLanguage.BackgroundImage = null;
      this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxLanguage.Font = null;
      this.comboBoxLanguage.FormattingEnabled = true;
      this.comboBoxLanguage.Name = "comboBoxLanguage";
      // 
      // labelLanguage
      // 
      this.labelLanguage.AccessibleDescription = null;
      this.labelLanguage.AccessibleName = null;
      resources.ApplyResources(this.labelLanguage, "labelLanguage");
      this.labelLanguage.Font = null;
      this.labelLanguage.Name = "labelLanguage";
      // 
      // checkBoxRediredtLinks
      // 
      this.checkBoxRediredtLinks.AccessibleDescription = null;
      this.checkBoxRediredtLinks.AccessibleName = null;
      resources.ApplyResources(this.checkBoxRediredtLinks, "checkBoxRediredtLinks");
      this.checkBoxRediredtLinks.BackgroundImage = null;
      this.checkBoxRediredtLinks.Font = null;
      this.checkBoxRediredtLinks.Name = "checkBoxRediredtLinks";
      // 
      // label9
      // 
      this.label9.AccessibleDescription = null;
      this.label9.AccessibleName = null;
      resources.ApplyResources(this.label9, "label9");
      this.label9.Font = null;
      this.label9.Name = "label9";
      // 
      // label5
      // 
      this.label5.AccessibleDescription = null;
      this.label5.AccessibleName = null;
      resources.ApplyResources(this.label5, "label5");
      this.label5.Font = null;
      this.label5.Name = "label5";
      // 
      // textBoxTimeBeforeFirstRefresh
      // 
      this.textBoxTimeBeforeFirstRefresh.AccessibleDescription = null;
      this.textBoxTimeBeforeFirstRefresh.AccessibleName = null;
      resources.ApplyResources(this.textBoxTimeBeforeFirstRefresh, "textBoxTimeBeforeFirstRefresh");
      this.textBoxTimeBeforeFirstRefresh.BackgroundImage = null;
      this.textBoxTimeBeforeFirstRefresh.Font = null;
      this.textBoxTimeBeforeFirstRefresh.Name = "textBoxTimeBeforeFirstRefresh";
      this.textBoxTimeBeforeFirstRefresh.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTimeBeforeFirstRefresh_Validating);
      // 
      // checkBoxAddFeedTitleToDefaultFeedFolder
      // 
      this.checkBoxAddFeedTitleToDefaultFeedFolder.AccessibleDescription = null;
      this.checkBoxAddFeedTitleToDefaultFeedFolder.AccessibleName = null;
      resources.ApplyResources(this.checkBoxAddFeedTitleToDefaultFeedFolder, "checkBoxAddFeedTitleToDefaultFeedFolder");
      this.checkBoxAddFeedTitleToDefaultFeedFolder.BackgroundImage = null;
      this.checkBoxAddFeedTitleToDefaultFeedFolder.Font = null;
      this.checkBoxAddFeedTitleToDefaultFeedFolder.Name = "checkBoxAddFeedTitleToDefaultFeedFolder";
      // 
      // checkBoxDontRefreshWhenOffline
      // 
      this.checkBoxDontRefreshWhenOffline.AccessibleDescription = null;
      this.checkBoxDontRefreshWhenOffline.AccessibleName = null;
      resources.ApplyResources(this.checkBoxDontRefreshWhenOffline, "checkBoxDontRefreshWhenOffline");
      this.checkBoxDontRefreshWhenOffline.BackgroundImage = null;
      this.checkBoxDontRefreshWhenOffline.Font = null;
      this.checkBoxDontRefreshWhenOffline.Name = "checkBoxDontRefreshWhenOffline";
      // 
      // checkBoxDisableErrorEmails
      // 
      this.checkBoxDisableErrorEmails.AccessibleDescription = null;
      this.checkBoxDisableErrorEmails.AccessibleName = null;
      resources.ApplyResources(this.checkBoxDisableErrorEmails, "checkBoxDisableErrorEmails");
      this.checkBoxDisableErrorEmails.BackgroundImage = null;
      this.checkBoxDisableErrorEmails.Font = null;
      this.checkBoxDisableErrorEmails.Name = "checkBoxDisableErrorEmails";
      // 
      // label4
      // 
      this.label4.AccessibleDescription = null;
      this.label4.AccessibleName = null;
      resources.ApplyResources(this.label4, "label4");
      this.label4.Font = null;
      this.label4.Name = "label4";
      // 
      // buttonBrowseDefaultFolder
      // 
      this.buttonBrowseDefaultFolder.AccessibleDescription = null;
      this.buttonBrowseDefaultFolder.AccessibleName = null;
      resources.ApplyResources(this.buttonBrowseDefaultFolder, "buttonBrowseDefaultFolder");
      this.buttonBrowseDefaultFolder.BackgroundImage = null;
      this.buttonBrowseDefaultFolder.Font = null;
      this.buttonBrowseDefaultFolder.Name = "buttonBrowseDefaultFolder";
      this.buttonBrowseDefaultFolder.Click += new System.EventHandler(this.buttonBrowseDefaultFolder_Click);
      // 
      // textBoxDefaultFolder
      // 
      this.textBoxDefaultFolder.AccessibleDescription = null;
      this.textBoxDefaultFolder.AccessibleName = null;
      resources.ApplyResources(this.textBoxDefaultFolder, "textBoxDefaultFolder");
      this.textBoxDefaultFolder.BackgroundImage = null;
      this.textBoxDefaultFolder.Font = null;
      this.textBoxDefaultFolder.Name = "textBoxDefaultFolder";
      this.textBoxDefaultFolder.ReadOnly = true;
      // 
      // label1
      // 
      this.label1.AccessibleDescription = null;
      this.label1.AccessibleName = null;
      resources.ApplyResources(this.label1, "label1");
      this.label1.Font = null;
      this.label1.Name = "label1";
      // 
      // textBoxRefreshInterval
      // 
      this.textBoxRefreshInterval.AccessibleDescription = null;
      this.textBoxRefreshInterval.AccessibleName = null;
      resources.ApplyResources(this.textBoxRefreshInterval, "textBoxRefreshInterval");
      this.textBoxRefreshInterval.BackgroundImage = null;
      this.textBoxRefreshInterval.Font = null;
      this.textBoxRefreshInterval.Name = "textBoxRefreshInterval";
      this.textBoxRefreshInterval.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxRefreshInterval_Validating);
      // 
      // labelRefreshInterval
      // 
      this.labelRefreshInterval.AccessibleDescription = null;
      this.labelRefreshInterval.AccessibleName = null;
      resources.ApplyResources(this.labelRefreshInterval, "labelRefreshInterval");
      this.labelRefreshInterval.Font = null;
      this.labelRefreshInterval.Name = "labelRefreshInterval";
      // 
      // tabPage2
      // 
      this.tabPage2.AccessibleDescription = null;
      this.tabPage2.AccessibleName = null;
      resources.ApplyResources(this.tabPage2, "tabPage2");
      this.tabPage2.BackgroundImage = null;
      this.tabPage2.Controls.Add(this.buttonTestConnection);
      this.tabPage2.Controls.Add(this.groupBox1);
      this.tabPage2.Controls.Add(this.groupBoxProxy);
      this.tabPage2.Font = null;
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // buttonTestConnection
      // 
      this.buttonTestConnection.AccessibleDescription = null;
      this.buttonTestConnection.AccessibleName = null;
      resources.ApplyResources(this.buttonTestConnection, "buttonTestConnection");
      this.buttonTestConnection.BackgroundImage = null;
      this.buttonTestConnection.Font = null;
      this.buttonTestConnection.Name = "buttonTestConnection";
      this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.AccessibleDescription = null;
      this.groupBox1.AccessibleName = null;
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.BackgroundImage = null;
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.textBoxAuthPassword);
      this.groupBox1.Controls.Add(this.label6);
      this.groupBox1.Controls.Add(this.textBoxAuthUsername);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.radioButtonAuthCustom);
      this.groupBox1.Controls.Add(this.radioButtonAuthNone);
      this.groupBox1.Controls.Add(this.radioButtonAuthDefault);
      this.groupBox1.Font = null;
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // label3
      // 
      this.label3.AccessibleDescription = null;
      this.label3.AccessibleName = null;
      resources.ApplyResources(this.label3, "label3");
      this.label3.Font = null;
      this.label3.Name = "label3";
      // 
      // textBoxAuthPassword
      // 
      this.textBoxAuthPassword.AccessibleDescription = null;
      this.textBoxAuthPassword.AccessibleName = null;
      resources.ApplyResources(this.textBoxAuthPassword, "textBoxAuthPassword");
      this.textBoxAuthPassword.BackgroundImage = null;
      this.textBoxAuthPassword.Font = null;
      this.textBoxAuthPassword.Name = "textBoxAuthPassword";
      // 
      // label6
      // 
      this.label6.AccessibleDescription = null;
      this.label6.AccessibleName = null;
      resources.ApplyResources(this.label6, "label6");
      this.label6.ForeColor = System.Drawing.Color.Red;
      this.label6.Name = "label6";
      // 
      // textBoxAuthUsername
      // 
      this.textBoxAuthUsername.AccessibleDescription = null;
      this.textBoxAuthUsername.AccessibleName = null;
      resources.ApplyResources(this.textBoxAuthUsername, "textBoxAuthUsername");
      this.textBoxAuthUsername.BackgroundImage = null;
      this.textBoxAuthUsername.Font = null;
      this.textBoxAuthUsername.Name = "textBoxAuthUsername";
      // 
      // label2
      // 
      this.label2.AccessibleDescription = null;
      this.label2.AccessibleName = null;
      resources.ApplyResources(this.label2, "label2");
      this.label2.Font = null;
      this.label2.Name = "label2";
      // 
      // radioButtonAuthCustom
      // 
      this.radioButtonAuthCustom.AccessibleDescription = null;
      this.radioButtonAuthCustom.AccessibleName = null;
      resources.ApplyResources(this.radioButtonAuthCustom, "radioButtonAuthCustom");
      this.radioButtonAuthCustom.BackgroundImage = null;
      this.radioButtonAuthCustom.Font = null;
      this.radioButtonAuthCustom.Name = "radioButtonAuthCustom";
      this.radioButtonAuthCustom.CheckedChanged += new System.EventHandler(this.radioButtonAuthCustom_CheckedChanged);
      // 
      // radioButtonAuthNone
      // 
      this.radioButtonAuthNone.AccessibleDescription = null;
      this.radioButtonAuthNone.AccessibleName = null;
      resources.ApplyResources(this.radioButtonAuthNone, "radioButtonAuthNone");
      this.radioButtonAuthNone.BackgroundImage = null;
      this.radioButtonAuthNone.Font = null;
      this.radioButtonAuthNone.Name = "radioButtonAuthNone";
      this.radioButtonAuthNone.CheckedChanged += new System.EventHandler(this.radioButtonAuthNone_CheckedChanged);
      // 
      // radioButtonAuthDefault
      // 
      this.radioButtonAuthDefault.AccessibleDescription = null;
      this.radioButtonAuthDefault.AccessibleName = null;
      resources.ApplyResources(this.radioButtonAuthDefault, "radioButtonAuthDefault");
      this.radioButtonAuthDefault.BackgroundImage = null;
      this.radioButtonAuthDefault.Checked = true;
      this.radioButtonAuthDefault.Font = null;
      this.radioButtonAuthDefault.Name = "radioButtonAuthDefault";
      this.radioButtonAuthDefault.TabStop = true;
      this.radioButtonAuthDefault.CheckedChanged += new System.EventHandler(this.radioButtonAuthDefault_CheckedChanged);
      // 
      // groupBoxProxy
      // 
      this.groupBoxProxy.AccessibleDescription = null;
      this.groupBoxProxy.AccessibleName = null;
      resources.ApplyResources(this.groupBoxProxy, "groupBoxProxy");
      this.groupBoxProxy.BackgroundImage = null;
      this.groupBoxProxy.Controls.Add(this.textBoxProxyAutoConfigURL);
      this.groupBoxProxy.Controls.Add(this.radioButtonProxyAutoConfigURL);
      this.groupBoxProxy.Controls.Add(this.checkBoxBypassForLocalAddresses);
      this.groupBoxProxy.Controls.Add(this.textBoxProxyCustomAddress);
      this.groupBoxProxy.Controls.Add(this.radioButtonProxyNone);
      this.groupBoxProxy.Controls.Add(this.radioButtonProxyDefault);
      this.groupBoxProxy.Controls.Add(this.radioButtonProxyCustom);
      this.groupBoxProxy.Controls.Add(this.label7);
      this.groupBoxProxy.Controls.Add(this.label8);
      this.groupBoxProxy.Controls.Add(this.textBoxProxyCustomPort);
      this.groupBoxProxy.Font = null;
      this.groupBoxProxy.Name = "groupBoxProxy";
      this.groupBoxProxy.TabStop = false;
      // 
      // textBoxProxyAutoConfigURL
      // 
      this.textBoxProxyAutoConfigURL.AccessibleDescription = null;
      this.textBoxProxyAutoConfigURL.AccessibleName = null;
      resources.ApplyResources(this.textBoxProxyAutoConfigURL, "textBoxProxyAutoConfigURL");
      this.textBoxProxyAutoConfigURL.BackgroundImage = null;
      this.textBoxProxyAutoConfigURL.Font = null;
      this.textBoxProxyAutoConfigURL.Name = "textBoxProxyAutoConfigURL";
      // 
      // radioButtonProxyAutoConfigURL
      // 
      this.radioButtonProxyAutoConfigURL.AccessibleDescription = null;
      this.radioButtonProxyAutoConfigURL.AccessibleName = null;
      resources.ApplyResources(this.radioButtonProxyAutoConfigURL, "radioButtonProxyAutoConfigURL");
      this.radioButtonProxyAutoConfigURL.BackgroundImage = null;
      this.radioButtonProxyAutoConfigURL.Font = null;
      this.radioButtonProxyAutoConfigURL.Name = "radioButtonProxyAutoConfigURL";
      this.radioButtonProxyAutoConfigURL.CheckedChanged += new System.EventHandler(this.radioButtonProxyAutoConfigURL_CheckedChanged);
      // 
      // checkBoxBypassForLocalAddresses
      // 
      this.checkBoxBypassForLocalAddresses.AccessibleDescription = null;
      this.checkBoxBypassForLocalAddresses.AccessibleName = null;
      resources.ApplyResources(this.checkBoxBypassForLocalAddresses, "checkBoxBypassForLocalAddresses");
      this.checkBoxBypassForLocalAddresses.BackgroundImage = null;
      this.checkBoxBypassForLocalAddresses.Font = null;
      this.checkBoxBypassForLocalAddresses.Name = "checkBoxBypassForLocalAddresses";
      // 
      // textBoxProxyCustomAddress
      // 
      this.textBoxProxyCustomAddress.AccessibleDescription = null;
      this.textBoxProxyCustomAddress.AccessibleName = null;
      resources.ApplyResources(this.textBoxProxyCustomAddress, "textBoxProxyCustomAddress");
      this.textBoxProxyCustomAddress.BackgroundImage = null;
      this.textBoxProxyCustomAddress.Font = null;
      this.textBoxProxyCustomAddress.Name = "textBoxProxyCustomAddress";
      // 
      // radioButtonProxyNone
      // 
      this.radioButtonProxyNone.AccessibleDescription = null;
      this.radioButtonProxyNone.AccessibleName = null;
      resources.ApplyResources(this.radioButtonProxyNone, "radioButtonProxyNone");
      this.radioButtonProxyNone.BackgroundImage = null;
      this.radioButtonProxyNone.Font = null;
      this.radioButtonProxyNone.Name = "radioButtonProxyNone";
      this.radioButtonProxyNone.CheckedChanged += new System.EventHandler(this.radioButtonProxyNone_CheckedChanged);
      // 
      // radioButtonProxyDefault
      // 
      this.radioButtonProxyDefault.AccessibleDescription = null;
      this.radioButtonProxyDefault.AccessibleName = null;
      resources.ApplyResources(this.radioButtonProxyDefault, "radioButtonProxyDefault");
      this.radioButtonProxyDefault.BackgroundImage = null;
      this.radioButtonProxyDefault.Checked = true;
      this.radioButtonProxyDefault.Font = null;
      this.radioButtonProxyDefault.Name = "radioButtonProxyDefault";
      this.radioButtonProxyDefault.TabStop = true;
      this.radioButtonProxyDefault.CheckedChanged += new System.EventHandler(this.radioButtonProxyDefault_CheckedChanged);
      // 
      // radioButtonProxyCustom
      // 
      this.radioButtonProxyCustom.AccessibleDescription = null;
      this.radioButtonProxyCustom.AccessibleName = null;
      resources.ApplyResources(this.radioButtonProxyCustom, "radioButtonProxyCustom");
      this.radioButtonProxyCustom.BackgroundImage = null;
      this.radioButtonProxyCustom.Font = null;
      this.radioButtonProxyCustom.Name = "radioButtonProxyCustom";
      this.radioButtonProxyCustom.CheckedChanged += new System.EventHandler(this.radioButtonProxyCustom_CheckedChanged);
      // 
      // label7
      // 
      this.label7.AccessibleDescription = null;
      this.label7.AccessibleName = null;
      resources.ApplyResources(this.label7, "label7");
      this.label7.Font = null;
      this.label7.Name = "label7";
      // 
      // label8
      // 
      this.label8.AccessibleDescription = null;
      this.label8.AccessibleName = null;
      resources.ApplyResources(this.label8, "label8");
      this.label8.Font = null;
      this.label8.Name = "label8";
      // 
      // textBoxProxyCustomPort
      // 
      this.textBoxProxyCustomPort.AccessibleDescription = null;
      this.textBoxProxyCustomPort.AccessibleName = null;
      resources.ApplyResources(this.textBoxProxyCustomPort, "textBoxProxyCustomPort");
      this.textBoxProxyCustomPort.BackgroundImage = null;
      this.textBoxProxyCustomPort.Font = null;
      this.textBoxProxyCustomPort.Name = "textBoxProxyCustomPort";
      this.textBoxProxyCustomPort.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxProxyCustomPort_Validating);
      // 
      // buttonCancel
      // 
      this.buttonCancel.AccessibleDescription = null;
      this.buttonCancel.AccessibleName = null;
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.BackgroundImage = null;
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Font = null;
      this.buttonCancel.Name = "buttonCancel";
      // 
      // buttonOk
      // 
      this.buttonOk.AccessibleDescription = null;
      this.buttonOk.AccessibleName = null;
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.BackgroundImage = null;
      this.buttonOk.Font = null;
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
      // 
      // buttonApply
      // 
      this.buttonApply.AccessibleDescription = null;
      this.buttonApply.AccessibleName = null;
      resources.ApplyResources(this.buttonApply, "buttonApply");
      this.buttonApply.BackgroundImage = null;
      this.buttonApply.Font = null;
      this.buttonApply.Name = "buttonApply";
      this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
      // 
      // SettingsForm
      // 
      this.AcceptButton = this.buttonOk;
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.BackgroundImage = null;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.buttonApply);
      this.Controls.Add(this.buttonOk);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.tabControl1);
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "SettingsForm";
      this.Activated += new System.EventHandler(this.SettingsForm_Activated);
      this.tabControl1.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.tabPage1.PerformLayout();
      this.tabPage2.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBoxProxy.ResumeLayout(false);
      this.groupBoxProxy.PerformLayout();
      this.ResumeLayout(false);
		}
		#endregion

    private void buttonBrowseDefaultFolder_Click(object sender, System.EventArgs e)
    {
      // A null result leaves the box unchanged.
      string folder = _outputInterface.PickFolder();
      // The folder picker can leave another window in front, so focus comes back to this dialog
      // whether or not a folder was picked.
      this.Activate();

      if (folder != null)
      {
        // Apart from LoadAppConfig, this is the only line that changes the read-only folder box.
        textBoxDefaultFolder.Text = folder;
      }
    }

    private void buttonApply_Click(object sender, System.EventArgs e)
    {
      // Saves without closing. The controls keep their values, so later edits can be applied
      // again.
      UpdateAppConfig();
    }

    /// <summary>
    /// Saves before closing, so if saving throws, the dialog stays open.
    /// </summary>
    private void buttonOk_Click(object sender, System.EventArgs e)
    {
      UpdateAppConfig();
      this.Close();
    }

    /// <summary>
    /// Clicking a radio button unchecks the previous one in the same group, and both raise
    /// CheckedChanged. UpdateProxyGUI therefore runs twice per click and reads the final state both
    /// times.
    /// </summary>
    private void radioButtonProxyNone_CheckedChanged(object sender, System.EventArgs e)
    {
      UpdateProxyGUI();
    }

    private void radioButtonProxyDefault_CheckedChanged(object sender, System.EventArgs e)
    {
      UpdateProxyGUI();
    }

    private void radioButtonProxyCustom_CheckedChanged(object sender, System.EventArgs e)
    {
      UpdateProxyGUI();
    }

    /// <summary>
    /// The authentication handlers share UpdateAuthGUI for the same reason the proxy handlers share
    /// UpdateProxyGUI.
    /// </summary>
    private void radioButtonAuthNone_CheckedChanged(object sender, System.EventArgs e)
    {
      UpdateAuthGUI();
    }

    private void radioButtonAuthDefault_CheckedChanged(object sender, System.EventArgs e)
    {
      UpdateAuthGUI();
    }

    private void radioButtonAuthCustom_CheckedChanged(object sender, System.EventArgs e)
    {
      UpdateAuthGUI();
    }

    private void radioButtonProxyAutoConfigURL_CheckedChanged(object sender, System.EventArgs e)
    {
      UpdateProxyGUI();
    }

    private void buttonTestConnection_Click(object sender, System.EventArgs e)
    {
      // The previous cursor is restored in finally on both success and failure.
      Cursor cursorBackup = System.Windows.Forms.Cursor.Current;

      Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
      // Any exception in this block, including an unparsable port from GetProxyFromGUI, lands in
      // the catch and shows the not-ok message.
      try 
      {
        // Get current proxy and auth settings.
        //-------------------------------------
        Proxy proxy = GetProxyFromGUI();
        Authentication auth = GetAuthFromGUI();
        // Only local objects are built here. _appConfig is not written, so a test neither saves
        // nor keeps the edits.
        IWebProxy webProxy = proxy.GetProxy(auth, TEST_PROXY_SITE  );


        // Test.
        //------
        HttpWebRequest wreq = (HttpWebRequest)WebRequest.Create(TEST_PROXY_SITE);        
        wreq.Proxy = webProxy;

        // Any response that GetResponse returns without throwing counts as success. An HTTP error
        // status makes HttpWebRequest throw a WebException, which the catch reports as failure.
        HttpWebResponse wresp = (HttpWebResponse)wreq.GetResponse();
        // Closing releases the connection. The response body is never read.
        wresp.Close();

        // No exception.
        //--------------
        GuiHelper.MessageBox(StringHelper.GetResourceString("SettingsForm_PingIsOk"));
      }
      catch 
      {
        GuiHelper.MessageBox(StringHelper.GetResourceString("SettingsForm_PingNotOk"));
        return;
      } 
      finally
      {
        Cursor.Current = cursorBackup;
      }
    }

    private void textBoxTimeBeforeFirstRefresh_Validating(object sender, CancelEventArgs e)
    {
      // The trimmed text is written back so the box shows exactly what is parsed. An empty box
      // passes and is saved as 5.
      textBoxTimeBeforeFirstRefresh.Text = textBoxTimeBeforeFirstRefresh.Text.Trim();
      if (textBoxTimeBeforeFirstRefresh.Text == "")
        return;

      try 
      {
        // Example: "3" parses but is rejected as below 5, "90000" is rejected as above 86400, and
        // "300" passes.
        int interval = int.Parse(textBoxTimeBeforeFirstRefresh.Text);

        // The accepted range is 5 to 86400 (60*60*24), and the same bounds are formatted into the
        // message.
        if (interval <5 || interval > 60*60*24)
        {
          string message = string.Format(StringHelper.GetResourceString("SettingsForm_timeBeforeFirstRefreshNotOk"), 5, 60*60*24);
                    
          GuiHelper.MessageBox( message );
          // Cancelling keeps focus in the box until the value is fixed or cleared.
          e.Cancel = true;
          return ;
        }
      }
      catch 
      {
        // Catches FormatException for non-digits and OverflowException for values beyond the int
        // range, such as "99999999999".
        GuiHelper.MessageBox( StringHelper.GetResourceString("SettingsForm_intervalCannotBeInterpreted") );
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Has the same shape as the first-refresh validator, but its bounds come from
    /// Feed.MIN_REFRESH_INTERVAL and Feed.MAX_REFRESH_INTERVAL for both the check and the message.
    /// </summary>
    private void textBoxRefreshInterval_Validating(object sender, CancelEventArgs e)
    {
      textBoxRefreshInterval.Text = textBoxRefreshInterval.Text.Trim();

      if (textBoxRefreshInterval.Text == "")
        return;

      try 
      {
        int interval = int.Parse(textBoxRefreshInterval.Text);

        // The accepted range is 60 to 86400 (60*60*24). Values of 0 or below are rejected here,
        // while LoadAppConfig shows them as empty.
        if (interval < Feed.MIN_REFRESH_INTERVAL || interval > Feed.MAX_REFRESH_INTERVAL)
        {
          string message = string.Format( StringHelper.GetResourceString("SettingsForm_intervalNotOk"), Feed.MIN_REFRESH_INTERVAL, Feed.MAX_REFRESH_INTERVAL);
          
          GuiHelper.MessageBox( message );
          e.Cancel = true;
          return ;
        }
      }
      catch 
      {
        // Reached both for text that is not a number and for numbers beyond the int range. Either
        // way, focus stays in the box.
        GuiHelper.MessageBox( StringHelper.GetResourceString("SettingsForm_intervalCannotBeInterpreted") );
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Checks only that the text parses as an int, with no range. Example: "0", "-1" and "70000"
    /// all pass, and 0 or -1 then reloads as an empty box because LoadAppConfig shows only ports
    /// above 0.
    /// </summary>
    private void textBoxProxyCustomPort_Validating(object sender, CancelEventArgs e)
    {
      textBoxProxyCustomPort.Text = textBoxProxyCustomPort.Text.Trim();
      if (textBoxProxyCustomPort.Text == "")
        return;

      try 
      {
        // The parsed value is thrown away, because the parse itself is the test.
        int.Parse(textBoxProxyCustomPort.Text);
      }
      catch 
      {
        GuiHelper.MessageBox( StringHelper.GetResourceString("SettingsForm_intervalCannotBeInterpreted") );
        e.Cancel = true;
      }
    }

    private void SettingsForm_Activated(object sender, System.EventArgs e)
    {
      // Toggling TopMost on and off raises the dialog above other windows without leaving it
      // pinned on top. Activate then gives it focus.
      this.TopMost = true;
      this.TopMost = false;
      this.Activate();     
    }
	}
}
