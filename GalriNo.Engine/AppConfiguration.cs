/*
 * Holds the add-in's settings in fields with built-in defaults and moves them to and from one XML
 * file. Load is the only way to get an instance. It hands SerializeHelper a fresh default object
 * and keeps the file name for later Save calls, which write back to that same file.
 * SerializeHelper works through the IXmlSerialize pair: ToXml writes a configuration root with one
 * child per setting, and FromXml reads those children back by name. Proxy and Authentication
 * serialize themselves as child nodes of that root.
 */
using System;
using System.Globalization;
using System.Xml;
using GalriNo.Helpers;

namespace GalriNo.Engine
{
    /// <summary>
    /// The add-in's settings, kept as XML in one file.
    /// </summary>
    public class AppConfiguration : IXmlSerialize
    {
        #region Construction and loading

        /// <summary>
        /// Private, so instances come only from Load, which always supplies the file name that Save
        /// writes to.
        /// </summary>
        private AppConfiguration(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Reads the settings from the file, or gives the defaults when there is none.
        /// </summary>
        public static AppConfiguration Load(string fileName)
        {
            // The fresh instance carries the field defaults. SerializeHelper decides which object
            // comes back when the file is missing or unreadable, and a null result is replaced
            // below, so callers never receive null.
            AppConfiguration appConfig = (AppConfiguration)SerializeHelper.Load(fileName, new AppConfiguration(fileName));
            if (appConfig == null)
            {
                appConfig = new AppConfiguration(fileName);
            }
            return appConfig;
        }

        public bool Save()
        {
            // Writes to the file name given to Load and passes the bool result of
            // SerializeHelper.Store straight back.
            return SerializeHelper.Store(_fileName, this);
        }

        #endregion

        #region Properties

        private string _fileName;
        /// <summary>
        /// These defaults are what a new configuration yields, for example a refresh interval of
        /// 600 seconds (ten minutes) and a first refresh 5 seconds after start-up.
        /// </summary>
        private int _refreshInterval = 600;
        private int _timeBeforeFirstRefresh = 5;
        private bool _sendErrorEmails = true;
        private bool _redirectLinksThruGalriNoSite = false;
        private bool _addFeedTitleToDefaultFeedFolder = false;
        private bool _dontRefreshWhenOffline = false;
        private string _defaultDestinationDirectory = null;
        /// <summary>
        /// Null means no interface language was chosen; this field is set only through the
        /// CultureInfo property.
        /// </summary>
        private string _lang = null;
        /// <summary>
        /// Default target for translate links; FromXml overwrites it with whatever it reads for
        /// TranslateToLang.
        /// </summary>
        private string _translateToLang = "en";
        private Proxy _proxy = new Proxy(EProxyMode.Default);
        private Authentication _authentication = new Authentication(EAuthenticationMode.Default);

        /// <summary>
        /// Seconds between refreshes of a feed that has no interval of its own.
        /// </summary>
        public int RefreshInterval
        {
            get { return _refreshInterval; }
            set { _refreshInterval = value; }
        }

        /// <summary>
        /// Seconds from start-up to the first refresh.
        /// </summary>
        public int TimeBeforeFirstRefresh
        {
            get { return _timeBeforeFirstRefresh; }
            set { _timeBeforeFirstRefresh = value; }
        }

        public bool SendErrorEmails
        {
            get { return _sendErrorEmails; }
            set { _sendErrorEmails = value; }
        }

        public bool RedirectLinksThruGalriNoSite
        {
            get { return _redirectLinksThruGalriNoSite; }
            set { _redirectLinksThruGalriNoSite = value; }
        }

        public bool AddFeedTitleToDefaultFeedFolder
        {
            get { return _addFeedTitleToDefaultFeedFolder; }
            set { _addFeedTitleToDefaultFeedFolder = value; }
        }

        public bool DontRefreshWhenOffline
        {
            get { return _dontRefreshWhenOffline; }
            set { _dontRefreshWhenOffline = value; }
        }

        public string DefaultDestinationDirectory
        {
            get { return _defaultDestinationDirectory; }
            set { _defaultDestinationDirectory = value; }
        }

        /// <summary>
        /// Two-letter name of the user interface language, or null for the default.
        /// </summary>
        public string Lang
        {
            get { return _lang; }
        }

        public CultureInfo CultureInfo
        {
            // A new CultureInfo is built on every read.
            get { return (_lang == null) ? null : new CultureInfo(_lang); }
            // Only the two-letter language is kept. Setting zh-CN stores zh, so reading back gives
            // the neutral zh culture rather than zh-CN.
            set { _lang = (value == null) ? null : value.TwoLetterISOLanguageName; }
        }

        /// <summary>
        /// Culture name, such as zh-CN, of the language that translate links ask for.
        /// </summary>
        public string TranslateToLang
        {
            get { return _translateToLang; }
            set { _translateToLang = value; }
        }

        public Proxy Proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }

        public Authentication Authentication
        {
            get { return _authentication; }
            set { _authentication = value; }
        }

        #endregion

        #region IXmlSerialize Members

        public XmlDocument ToXml()
        {
            XmlDocument doc = XmlHelper.CreateXmlDocument();
            XmlNode root = doc.CreateElement("configuration");
            doc.AppendChild(root);
            root.AppendChild(XmlHelper.CreateXmlElement(doc, "RefreshInterval", _refreshInterval));
            root.AppendChild(XmlHelper.CreateXmlElement(doc, "TimeBeforeFirstRefresh", _timeBeforeFirstRefresh));
            root.AppendChild(XmlHelper.CreateXmlElement(doc, "SendErrorEmails", _sendErrorEmails));
            root.AppendChild(XmlHelper.CreateXmlElement(doc, "RedirectLinksThruGalriNoSite", _redirectLinksThruGalriNoSite));
            root.AppendChild(XmlHelper.CreateXmlElement(doc, "AddFeedTitleToDefaultFeedFolder", _addFeedTitleToDefaultFeedFolder));
            root.AppendChild(XmlHelper.CreateXmlElement(doc, "DontRefreshWhenOffline", _dontRefreshWhenOffline));
            // The three string settings are written only when non-null, so a null stays out of the
            // file instead of becoming an element.
            if (_defaultDestinationDirectory != null)
                root.AppendChild(XmlHelper.CreateXmlElement(doc, "DefaultDestinationDirectory", _defaultDestinationDirectory));
            if (_lang != null)
                root.AppendChild(XmlHelper.CreateXmlElement(doc, "Lang", _lang));
            if (_translateToLang != null)
                root.AppendChild(XmlHelper.CreateXmlElement(doc, "TranslateToLang", _translateToLang));
            // Proxy and Authentication build their own child elements inside this document.
            root.AppendChild(_proxy.ToXml(doc));
            root.AppendChild(_authentication.ToXml(doc));
            return doc;
        }

        public void FromXml(XmlDocument doc)
        {
            XmlNode root = doc.DocumentElement;
            // Elements are looked up by name, so their order in the file does not matter; numbers
            // and flags are turned back into values with int.Parse and bool.Parse.
            _refreshInterval = int.Parse(XmlHelper.GetChildString(root, "RefreshInterval"));
            _timeBeforeFirstRefresh = int.Parse(XmlHelper.GetChildString(root, "TimeBeforeFirstRefresh"));
            _sendErrorEmails = bool.Parse(XmlHelper.GetChildString(root, "SendErrorEmails"));
            _redirectLinksThruGalriNoSite = bool.Parse(XmlHelper.GetChildString(root, "RedirectLinksThruGalriNoSite"));
            _addFeedTitleToDefaultFeedFolder = bool.Parse(XmlHelper.GetChildString(root, "AddFeedTitleToDefaultFeedFolder"));
            _dontRefreshWhenOffline = bool.Parse(XmlHelper.GetChildString(root, "DontRefreshWhenOffline"));
            // The optional strings take whatever GetChildString gives for an element that ToXml
            // skipped, and this also replaces the "en" default of TranslateToLang.
            _defaultDestinationDirectory = XmlHelper.GetChildString(root, "DefaultDestinationDirectory");
            _lang = XmlHelper.GetChildString(root, "Lang");
            _translateToLang = XmlHelper.GetChildString(root, "TranslateToLang");
            // Replaces the default Proxy and Authentication objects with ones built from the
            // matching child nodes.
            _proxy = Proxy.FromXml(XmlHelper.SelectSingleNode(root, "Proxy"));
            _authentication = Authentication.FromXml(XmlHelper.SelectSingleNode(root, "Authentication"));
        }

        #endregion
    }
}
