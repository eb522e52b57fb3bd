/*
 * Defines the common base for feeds: per-feed settings (title, destination folder, refresh
 * interval, enabled flag, proxy, refresh times), which subclasses use while implementing refresh,
 * validation, XML output and their edit form. ToArray produces one row for a feed, in the column
 * order that BuildDataTableSkeleton creates. The helper methods turn a feed item's link into a
 * full HTML body. DownloadFeedWebPage fetches the linked page, decodes it by its declared charset
 * and appends a footer of links. DownloadResources inlines @import stylesheets recursively and
 * attaches the images, input images, stylesheets and frames that the body refers to, using the
 * proxy set through SetWebProxy.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Xml;
using GalriNo.Helpers;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Threading;
using System.Web;

namespace GalriNo.InputInterface
{
	public abstract class Feed : ICloneable
	{
		#region Constants

		/// <summary>
		/// Bounds for a refresh interval; RefreshInterval is read as seconds in ToArray, so the
		/// upper bound of 24*60*60 = 86400 is one day.
		/// </summary>
		public const int MIN_REFRESH_INTERVAL = 60;
		public const int MAX_REFRESH_INTERVAL = 24 * 60 * 60;
		public const string GALRINO_REDIRECT_LINK = "http://www.selrofen.com/galrino/redirect/redirect.php?URL=";
		/// <summary>
		/// BuildGoogleTranslateLink puts this token where the target language goes, as the tl value
		/// of the translate URL.
		/// </summary>
		public const string GoogleTranslateDestLanguagePlaceHolder = "{1D4833DC-C20D-44d2-87EE-0C84D4178AF3}";
		/// <summary>
		/// {0} takes the URL-encoded page address and {1} the target language.
		/// </summary>
		public const string GoogleTranslateUrl = "http://translate.google.com/translate?u={0}&tl={1}&ie=UTF-8";

		#endregion //Constants

		#region Classwide Variables
		/// <summary>
		/// Static, so one cache path is shared by every feed instance.
		/// </summary>
		private static string m_feedCachePath;

		#endregion //Classwide Variables

		#region Localvariables

		private bool _enabled;
		private string _title;
		private int _refreshInterval;
		private string _destinationFolder;
		private IWebProxy _webProxy;
		private bool _redirectLinksThruGalriNoSite;
		private DateTime _lastErrorMessageTime;
		private DateTime _lastSuccessfullRefreshTime;
		private DateTime _lastRefresh;

		#endregion //Localvariables

		#region Static Properties

		public static string FeedCachePath
		{
			get
			{
				return m_feedCachePath;
			}
			set
			{
				m_feedCachePath = value;
			}
		}

		/// <summary>
		/// One logger shared by all feeds; resource download failures are written to it instead of
		/// being thrown.
		/// </summary>
		private static ILog _feedLog = LogManager.GetLogger("GalriNo.InputInterface.Feed");

		#endregion //Static Properties

		#region Virtual Properties

		/// <summary>
		/// FeedID fills the first row column and is passed to every DownloadData call;
		/// FeedWebLocation fills the Link column in ToArray.
		/// </summary>
		public abstract string FeedID { get; }
		public abstract string FeedWebLocation { get; }
		public abstract string FeedHttpLink { get; }

		#endregion //Virtual Properties

		#region Virtual Methods

		public abstract XmlNode ToXml(XmlDocument parentXml);

		public abstract void RefreshFeed(OnNewFeedItemArrived onNewFeedItemArrived, ManualResetEvent stopRefreshEvent);
		public abstract StringCollection GetFeedDataFiles();
		public abstract bool IsValidFeed();
		public abstract object Clone();
		public abstract bool ValidateFeed(out string reason);

		#endregion //Virtual Methods

		#region Static Methods

		public static string ColumnName_ID
		{
			get
			{
				return InputInterfaceRes.Feed_ID;
			}
		}

		public static string ColumnName_Enabled
		{
			get
			{
				return InputInterfaceRes.Feed_Enabled;
			}
		}

		/// <summary>
		/// Columns.Add with only a name creates string columns; their order (ID, Enabled,
		/// LastRefresh, Title, Link, Folder, RefreshInterval) must match the values ToArray
		/// returns, or rows land in the wrong columns.
		/// </summary>
		public static DataTable BuildDataTableSkeleton()
		{
			// Create a new DataTable.
			DataTable feedTable = new DataTable();

			// Add columns.
			feedTable.Columns.Add(InputInterfaceRes.Feed_ID);
			feedTable.Columns.Add(InputInterfaceRes.Feed_Enabled);
			feedTable.Columns.Add(InputInterfaceRes.Feed_LastRefresh);
			feedTable.Columns.Add(InputInterfaceRes.Feed_Title);
			feedTable.Columns.Add(InputInterfaceRes.Feed_Link);
			feedTable.Columns.Add(InputInterfaceRes.Feed_Folder);
			feedTable.Columns.Add(InputInterfaceRes.Feed_RefreshInterval);

			// Return the new DataTable.
			return feedTable;
		}

		#endregion //Static Methods

		#region Properties

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}

		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		/// <summary>
		/// Seconds; the setter does not clamp to MIN_REFRESH_INTERVAL or MAX_REFRESH_INTERVAL, and
		/// a value of 0 or less is shown as "Global" by ToArray.
		/// </summary>
		public int RefreshInterval
		{
			get
			{
				return _refreshInterval;
			}
			set
			{
				_refreshInterval = value;
			}
		}

		public string DestinationFolder
		{
			get
			{
				return _destinationFolder;
			}
			set
			{
				_destinationFolder = value;
			}
		}

		public bool RedirectLinksThruGalriNoSite
		{
			get
			{
				return _redirectLinksThruGalriNoSite;
			}
			set
			{
				_redirectLinksThruGalriNoSite = value;
			}
		}

		/// <summary>
		/// Null until SetWebProxy is called; every download in this class passes it to
		/// NetHelper.DownloadData.
		/// </summary>
		protected IWebProxy WebProxy
		{
			get
			{
				return _webProxy;
			}
		}
		#endregion //Properties

		#region Public Methods

		public void SetWebProxy(IWebProxy proxy)
		{
			_webProxy = proxy;
		}

		public DateTime LastErrorMessageTime
		{
			get
			{
				return _lastErrorMessageTime;
			}
			set
			{
				_lastErrorMessageTime = value;
			}
		}

		public DateTime LastSuccessfullRefreshTime
		{
			get
			{
				return _lastSuccessfullRefreshTime;
			}
			set
			{
				_lastSuccessfullRefreshTime = value;
			}
		}

		public System.DateTime LastRefresh
		{
			get
			{
				return _lastRefresh;
			}
			set
			{
				_lastRefresh = value;
			}
		}

		#endregion //Public Methods

		#region Helper Methods

		/// <summary>
		/// Collapses doubled separators, trims them from both ends and splits; with "\" as
		/// separator, "\News\\Tech\" becomes "\News\Tech\", then "News\Tech", then ["News",
		/// "Tech"]. A run of three separators only shrinks to two, leaving an empty part, and a
		/// null DestinationFolder throws.
		/// </summary>
		public string[] GetDestinationFolderParts(string folderSeperator)
		{
			string s = DestinationFolder;

			s = s.Replace(folderSeperator + folderSeperator, folderSeperator);
			s = s.Trim(folderSeperator.ToCharArray());
			return s.Split(folderSeperator.ToCharArray());
		}

		/// <summary>
		/// Builds one display row in the column order of BuildDataTableSkeleton.
		/// </summary>
		public object[] ToArray()
		{
			ArrayList row = new ArrayList();
			row.Add(FeedID);
			row.Add(Enabled);
			// MinValue means the feed has never been refreshed, so the cell is left empty instead
			// of showing year 1.
			if (LastRefresh != System.DateTime.MinValue)
				row.Add(LastRefresh.ToString("dd/MM HH:mm:ss"));
			else
				row.Add("");
			row.Add(Title);
			row.Add(FeedWebLocation);
			row.Add(DestinationFolder);
			// TimeSpan formatting gives 3600 as "01:00:00" and 90000 as "1.01:00:00".
			TimeSpan t = new TimeSpan(0, 0, 0, RefreshInterval, 0);
			string refresh = t.ToString();
			if (RefreshInterval > 0)
			{
				row.Add(refresh);
			}
			else
			{
				row.Add("Global");
			}
			return row.ToArray();
		}

		/// <summary>
		/// When a subclass returns true, DownloadFeedWebPage adds a second read-more link through
		/// Google Translate.
		/// </summary>
		public virtual bool ShouldTranslate
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsOpmlExportable()
		{
			return false;
		}

		public virtual string OpmlExportLink()
		{
			return null;
		}

		protected void DownloadResources(FeedItem item, Authentication authentication)
		{
			string imageStylePattern = "@import url\\(([^\\)]*)\\)";
			string imagePattern = "(<img(?=[ \t\\n\\r\\x0B])[^>]*)([ \t\\n\\r\\x0B]src=)([\\\"']?[^\\\"'>]*[\\\"']?)([^>]*>)";
			string imageInputPattern = "(<input(?=[ \t\\n\\r\\x0B])[^>]*)([ \t\\n\\r\\x0B]src=)([\\\"']?[^\\\"'>]*[\\\"']?)([^>]*>)";
			string cssPattern = "(<link(?=[ \t\\n\\r\\x0B])[^>]*)([ \t\\n\\r\\x0B]rel=)([\\\"']?stylesheet[\\\"']?)([^>]*)([ \t\\n\\r\\x0B]href=)([\\\"']?[^\\\"'>]*[\\\"']?)([^>]*>)";
			string frameHrefPattern = "(<frame(?=[ \t\\n\\r\\x0B])[^>]*)([ \t\\n\\r\\x0B]src=)([\\\"']?[^\\\"'>]*[\\\"']?)([^>]*>)";
			DownloadReplaceResources(item, imageStylePattern, 1, authentication);
			DownloadResources(item, imagePattern, 3, authentication);
			DownloadResources(item, imageInputPattern, 3, authentication);
			DownloadResources(item, cssPattern, 6, authentication);
			DownloadResources(item, frameHrefPattern, 3, authentication);
		}

		private void DownloadReplaceResources(FeedItem item, string pattern, int patternLinkPos, Authentication authentication)
		{
			// Maps each whole @import match to the downloaded stylesheet text, so the import
			// statement is swapped for the stylesheet contents. The fresh list tracks the chain of
			// stylesheets being expanded.
			Dictionary<string, string> resourceMapping = DownloadReplaceResourcesRecurse(item.Link, item.HtmlMessageBody, pattern, patternLinkPos, authentication, new List<string>());
			foreach (KeyValuePair<string, string> pair in resourceMapping)
			{
				item.ReplaceHtmlBodyString(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Resolves each match against originLink, downloads it as text, recursively expands the
		/// imports inside it relative to its own address, and returns match-text to
		/// expanded-content pairs. A match that fails is logged and left out, so its import stays
		/// in the body.
		/// </summary>
		private Dictionary<string, string> DownloadReplaceResourcesRecurse(string originLink, string body, string pattern, int patternLinkPos, Authentication authentication, List<string> importingLinks)
		{
			Dictionary<string, string> resourceMapping = new Dictionary<string, string>();
			Regex r = new Regex(pattern,
				(RegexOptions.IgnoreCase));
			MatchCollection mc = r.Matches(body);

			foreach (Match m in mc)
			{
				try
				{
					// Identical import text is downloaded once; the check also keeps
					// Dictionary.Add at the end from throwing on a duplicate key.
					if (resourceMapping.ContainsKey(m.Groups[0].Value))
					{
						continue;
					}
					// An unquoted value is cut at its first space and quotes and whitespace are
					// then trimmed: "style.css media" gives "style.css", and "'style.css'" gives
					// "style.css".
					string downloadLink = m.Groups[patternLinkPos].Value.TrimEnd("/".ToCharArray());
					if (!downloadLink.StartsWith("\"") && !downloadLink.StartsWith("'"))
					{
						int firstSpace = downloadLink.IndexOf(' ');
						if (firstSpace >= 0)
						{
							downloadLink = downloadLink.Substring(0, firstSpace);
						}
					}
					downloadLink = downloadLink.Trim("\"'\t\r\n".ToCharArray());
					downloadLink = NetHelper.FixUrlRelativeToAbsolute(downloadLink, originLink);
					// A stylesheet that one of its own imports leads back to is left as it is, so an
					// import cycle ends there.
					if (importingLinks.Contains(downloadLink))
					{
						continue;
					}

					string newContent = null;
					byte[] data = null;
					try
					{
						data = NetHelper.DownloadData(downloadLink, false, authentication, WebProxy, FeedID);
					}
					catch (WebException)
					{
						// Retries once by resolving the link against "/" + originLink; if that
						// download also fails, the exception reaches the outer catch and the match
						// is skipped.
						if (originLink.StartsWith("/") || originLink.StartsWith("."))
						{
							throw;
						}

						//maybe no starting '/' 
						Uri rootUri = new Uri("/" + originLink);
						Uri uri = new Uri(rootUri, downloadLink);
						downloadLink = uri.AbsoluteUri;
						data = NetHelper.DownloadData(downloadLink, false, authentication, WebProxy, FeedID);
					}
					// ASCII decoding turns every byte above 127 into '?'.
					newContent = System.Text.Encoding.ASCII.GetString(data);

					//recurse
					importingLinks.Add(downloadLink);
					Dictionary<string, string> innerResourceMapping = DownloadReplaceResourcesRecurse(downloadLink, newContent, pattern, patternLinkPos, authentication, importingLinks);
					importingLinks.Remove(downloadLink);
					// Nested imports are expanded with string.Replace, which replaces every
					// occurrence of the match text.
					foreach (KeyValuePair<string, string> pair in innerResourceMapping)
					{
						newContent = newContent.Replace(pair.Key, pair.Value);
					}

					resourceMapping.Add(m.Groups[0].Value, newContent);
				}
				catch (Exception ex)
				{
					_feedLog.Error("Failed to download/replace resource: " + m.Groups[patternLinkPos].Value);
					_feedLog.Debug("Exception: " + ex.ToString());
				}

			}
			return resourceMapping;
		}

		/// <summary>
		/// Turns each matching tag into an EmbeddedImageAttachment on the item; any failure for one
		/// tag is logged and only that tag is skipped.
		/// </summary>
		private void DownloadResources(FeedItem item, string pattern, int patternPos, Authentication authentication)
		{
			Regex r = new Regex(pattern,
				(RegexOptions.IgnoreCase));
			MatchCollection mc = r.Matches(item.HtmlMessageBody);
			foreach (Match m in mc)
			{
				try
				{
					// Lower-cased so the 1x1 check ignores case; both plain and backslash-escaped
					// quotes count, but unquoted width=1 does not.
					string matchText = m.Groups[0].Value.ToLower();
					if (((matchText.IndexOf("width=\"1\"") >= 0) && (matchText.IndexOf("height=\"1\"") >= 0)) || ((matchText.IndexOf("width=\\\"1\\\"") >= 0) && (matchText.IndexOf("height=\\\"1\\\"") >= 0)))
					{
						continue;
					}
					EmbeddedImageAttachment att = new EmbeddedImageAttachment();
					// Offset of the link value in the body as it was when the matches were taken.
					att.Position = m.Groups[patternPos].Index;
					att.CurrentImgTagLink = m.Groups[patternPos].Value;
					// Trim() removes only whitespace, so a quoted value keeps its quotes here:
					// src="img/a.png" stores "img/a.png" with quotes, and that quoted text is the
					// key FindAttachment looks up.
					att.CurrentImgTagLink = att.CurrentImgTagLink.TrimEnd("/".ToCharArray());
					att.CurrentImgTagLink = att.CurrentImgTagLink.Trim();
					if (!att.CurrentImgTagLink.StartsWith("\"") && !att.CurrentImgTagLink.StartsWith("'"))
					{
						int firstSpace = att.CurrentImgTagLink.IndexOf(' ');
						if (firstSpace >= 0)
						{
							att.CurrentImgTagLink = att.CurrentImgTagLink.Substring(0, firstSpace);
						}
					}

					//Most pages are working just good without this trim
					//Posible reason which comes to mind is the following:
					//Browsers parse pages in a different maner, and designers make
					//their pages to be correspondingly aware that browsers will work like that
					String downloadLink = att.CurrentImgTagLink.Trim("\"'".ToCharArray()); ;
					downloadLink = NetHelper.FixUrlRelativeToAbsolute(downloadLink, item.Link);
					int lastSlash = downloadLink.LastIndexOf("/");
					if (lastSlash >= 0)
					{
						att.FileName = downloadLink.Substring(lastSlash + 1);
					}
					else
					{
						throw new Exception(String.Format("DownloadLink didn't contain any '/': {0}", downloadLink));
					}

					// A tag whose raw link is already attached reuses those bytes without
					// downloading; in this branch the file name stays as taken from the link and
					// is not URL-encoded.
					Attachment duplicateAttachment = item.FindAttachment(att.CurrentImgTagLink);
					if (duplicateAttachment == null)
					{
						try
						{
							XmlDocument testDoc = new XmlDocument();
							// Wrapping in an element and reading InnerText decodes entities such
							// as &amp; in the URL; if it is not valid XML, the link is left as is.
							testDoc.LoadXml("<A>" + downloadLink + "</A>");
							downloadLink = testDoc.InnerText;
						}
						catch
						{
						}

						try
						{
							att.Data = NetHelper.DownloadData(downloadLink, false, authentication, WebProxy, FeedID);
						}
						catch (System.Net.WebException)
						{
							// Same single retry against "/" + item.Link as in
							// DownloadReplaceResourcesRecurse.
							if (item.Link.StartsWith("/") || item.Link.StartsWith("."))
							{
								throw;
							}

							//maybe no starting '/' 
							Uri rootUri = new Uri("/" + item.Link);
							Uri uri = new Uri(rootUri, downloadLink);
							downloadLink = uri.AbsoluteUri;
							att.Data = NetHelper.DownloadData(downloadLink, false, authentication, WebProxy, FeedID);
						}
						att.FileName = HttpUtility.UrlEncode(att.FileName);
						// An absolute link that ends in '/' yields an empty name, which is
						// replaced by a fixed placeholder name.
						if (att.FileName == "")
						{
							att.FileName = "GalriNo_DUMMY_FILENAME";
						}

						// A 36-character GUID prefix makes the name unique among the item's
						// attachments.
						if (item.FindAttachmentByFilename(att.FileName) != null)
						{
							//Outlook does not support attachments of the same name, so make it unique
							att.FileName = System.Guid.NewGuid().ToString() + att.FileName;
						}
					}
					else
					{
						att.Data = duplicateAttachment.Data;
						att.DuplicatedData = true;
					}
					item.AddAttachment(att);
				}
				catch (Exception ex)
				{
					_feedLog.Error("Failed to download image: " + m.Groups[patternPos].Value);
					_feedLog.Debug("Exception: " + ex.ToString());
				}
			}
		}

		/// <summary>
		/// Replaces the item's body with the page at item.Link, decoded by its meta charset and
		/// closed by a footer of links. Download errors from the first request are not caught here.
		/// </summary>
		public void DownloadFeedWebPage(FeedItem item, Authentication authentication)
		{
			// Group 1 captures the charset value; for content="text/html; charset=utf-8" it is
			// "utf-8".
			string metaPattern = "<meta[^>]* charset[\\s]*=[\"']?([^\"'> ]*)[\"']?";
			string downloadServerLink = null;
			byte[] buffer = NetHelper.DownloadData(item.Link, false, authentication, WebProxy, FeedID, out downloadServerLink);
			//in case redirection indeed happens, always use the response url for the item
			if (downloadServerLink != null)
			{
				item.Link = downloadServerLink;
			}
			// A first ASCII decode is enough to find the meta tag, whose text is ASCII; the same
			// bytes are decoded again once the charset is known.
			string tmpBody = System.Text.Encoding.ASCII.GetString(buffer);

			//convert the body text by the appropriate encoding taken from the meta field
			Regex metaRegEx = new Regex(metaPattern
				, RegexOptions.IgnoreCase
				| RegexOptions.IgnorePatternWhitespace);
			try
			{
				string charSet = metaRegEx.Match(tmpBody).Groups[1].Value;
				if (charSet != null && charSet != "")
				{
					// An unknown charset name makes GetEncoding throw, which leaves the ASCII text
					// in place.
					tmpBody = System.Text.Encoding.GetEncoding(charSet).GetString(buffer);
				}
			}
			catch
			{
				//Fall back - use the original ASCII translation
			}

			// Only all-upper or all-lower closing tags are removed, so the footer can be placed
			// inside the document before a new </HTML> is appended.
			tmpBody = tmpBody.Replace("</HTML>", "");
			tmpBody = tmpBody.Replace("</html>", "");

			tmpBody += "<BR /><HR /><P ALIGN=\"LEFT\">";
			if (item.Link != null)
			{
				tmpBody += "<A HREF=\"" + item.Link + "\">" + InputInterfaceRes.ReadMore + "</A>";
				tmpBody += "<BR /><BR />";
				if (ShouldTranslate)
				{
					string googleTranslateLink = BuildGoogleTranslateLink(item.Link);
					tmpBody += "<A HREF=\"" + googleTranslateLink + "\">" + InputInterfaceRes.ReadMore + " (Google Translate)</A>";
					tmpBody += "<BR /><BR />";
				}
			}
			tmpBody += item.GetGoogleSearchLink();
			tmpBody += "</P><BR /><BR /></HTML>";

			item.SetHtmlMessageBody(tmpBody);
		}

		/// <summary>
		/// The page URL is URL-encoded so its own query string stays inside the u parameter.
		/// </summary>
		public static string BuildGoogleTranslateLink(string url)
		{
			return String.Format(GoogleTranslateUrl, HttpUtility.UrlEncode(url), GoogleTranslateDestLanguagePlaceHolder);
		}

		/// <summary>
		/// Appends the URL-encoded target to the fixed redirect prefix.
		/// </summary>
		public static string BuildRedirectLinkThruGalriNoSite(string url)
		{
			return GALRINO_REDIRECT_LINK + HttpUtility.UrlEncode(url);
		}


		#endregion //Helper Methods


		public abstract FeedUpdateForm GetUpdateForm(OutputInterface outputInterface, Proxy webProxy, Authentication webAuthentication, bool addFeedTitleToDestinationFolder);


		#region Delegates

		public delegate bool OnNewFeedItemArrived(FeedItem item);

		#endregion //Delegates
	}
}
