/*
 * Defines a feed read from one URL, whose data is parsed either as iCalendar or as an XML news
 * format, with its settings written to and read from a feed element. RefreshFeed downloads the
 * data and parses it through Parse. It then checks the items against a cache file named after the
 * feed ID, hands new ones to a callback and records those the callback accepts. The cache file and
 * its .bak copy in FeedCachePath are the feed's only data files. DownloadFeedTitle, ValidateFeed
 * and IsValidFeed share the same download-and-parse path, so any failure there marks the feed
 * invalid.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

using GalriNo.Helpers;
using GalriNo.InputInterface;
using GalriNo.InputTypes.iCal;

namespace GalriNo.InputTypes.Rss
{
	/// <summary>
	/// A feed read from a link: RSS, Atom, RDF or iCalendar data.
	/// </summary>
	public class RssFeed : Feed
	{
		#region Localvariables

		private static ILog _log = LogManager.GetLogger("GalriNo.InputTypes.Rss.RssFeed");

		private string _feedID;
		private string _link;
		private Authentication _authentication;
		private bool _downloadPageHTML;
		private bool _downloadPodcasts;
		private bool _shouldTranslate;

		#endregion //Localvariables

		#region Constructors

		/// <summary>
		/// A new, empty and enabled feed with a new unique ID.
		/// </summary>
		public RssFeed() :
			this(Guid.NewGuid().ToString(), "", "", "", true, 0, new Authentication(), false, false, false)
		{
		}

		/// <summary>
		/// Stores the values as given, with no checks; only this constructor sets the ID, which
		/// also names the cache file.
		/// </summary>
		public RssFeed(string feedID, string link, string title, string destinationFolder, bool enabled, int refreshInterval, Authentication authentication, bool downloadPageHTML, bool downloadPodcasts, bool shouldTranslate)
		{
			_feedID = feedID;
			_link = link;
			Title = title;
			DestinationFolder = destinationFolder;
			Enabled = enabled;
			RefreshInterval = refreshInterval;
			_authentication = authentication;
			_downloadPageHTML = downloadPageHTML;
			_downloadPodcasts = downloadPodcasts;
			_shouldTranslate = shouldTranslate;
		}

		#endregion //Constructors

		#region Properties

		public override string FeedID
		{
			get { return _feedID; }
		}

		/// <summary>
		/// Both the web location and the HTTP link are the feed URL itself.
		/// </summary>
		public override string FeedWebLocation
		{
			get { return _link; }
		}

		public override string FeedHttpLink
		{
			get { return _link; }
		}

		public string Link
		{
			get { return _link; }
		}

		public Authentication Authentication
		{
			get { return _authentication; }
		}

		public bool DownloadPageHTML
		{
			get { return _downloadPageHTML; }
		}

		public bool DownloadPodcasts
		{
			get { return _downloadPodcasts; }
		}

		public override bool ShouldTranslate
		{
			get { return _shouldTranslate; }
		}

		/// <summary>
		/// The file of this feed's item cache in Feed.FeedCachePath.
		/// </summary>
		public string FeedCacheFileName
		{
			// For feed ID "abc" this is FeedCachePath combined with "abc.xml".
			get { return Path.Combine(FeedCachePath, _feedID + ".xml"); }
		}

		#endregion //Properties

		#region Feed Methods

		/// <summary>
		/// Hands each item that the item cache does not hold yet to the callback, and keeps in
		/// the cache those it takes. A 304 Not Modified answer ends the refresh with no items.
		/// </summary>
		public override void RefreshFeed(OnNewFeedItemArrived onNewFeedItemArrived, ManualResetEvent stopRefreshEvent)
		{
			byte[] data;
			try
			{
				// Only a WebException whose response has status 304 counts as "nothing new"; any
				// other failure is rethrown with throw, which keeps its stack.
				data = NetHelper.DownloadData(_link, true, _authentication, WebProxy, _feedID);
			}
			catch (WebException ex)
			{
				HttpWebResponse response = ex.Response as HttpWebResponse;
				if (response != null && response.StatusCode == HttpStatusCode.NotModified)
				{
					_log.Debug("Feed not modified: " + _link);
					return;
				}
				throw;
			}

			string title;
			// Parsing runs before the cache is loaded, so a download or parse failure leaves the
			// cache file untouched.
			ArrayList items = Parse(data, out title);
			FeedCache cache = FeedCache.Load(FeedCacheFileName);
			// The cache is saved however the loop ends, so an item that was filed is not handed
			// over again.
			try
			{
				foreach (FeedItem item in items)
				{
					// WaitOne with a zero timeout only polls the event. Once it is set, the
					// remaining items are neither handed over nor cached, so the next refresh
					// offers them again.
					if (stopRefreshEvent != null && stopRefreshEvent.WaitOne(0, false))
					{
						break;
					}
					string uuid = item.GetUUID();
					// A true result means the UUID is already held, so the item was taken on an
					// earlier refresh.
					if (cache.Update(uuid))
					{
						continue;
					}
					item.Feed = this;
					item.FeedID = _feedID;
					item.DestinationFolder = DestinationFolder;
					// An item without a link always gets BuildHtmlMessageBody, even when page
					// download is on.
					if (_downloadPageHTML && item.Link != null)
					{
						DownloadFeedWebPage(item, _authentication);
					}
					else
					{
						item.BuildHtmlMessageBody();
					}
					DownloadResources(item, _authentication);
					// The as cast yields null when no enclosure was stored, as for every RDF item.
					Enclosure enclosure = item.ExtraProperties["enclosure"] as Enclosure;
					if (_downloadPodcasts && enclosure != null)
					{
						// An enclosure that can't be downloaded is logged, and the item is filed
						// without it.
						try
						{
							enclosure.Data = NetHelper.DownloadData(enclosure.Url, false, _authentication, WebProxy, _feedID);
							Attachment attachment = new Attachment();
							// The name is the last segment of the URL path, without its query: a
							// path ending in /a/ep1.mp3 with ?x=1 gives ep1.mp3. A relative URL
							// makes new Uri throw, which the catch below logs.
							attachment.FileName = Path.GetFileName(new Uri(enclosure.Url).LocalPath);
							attachment.Data = enclosure.Data;
							item.AddAttachment(attachment);
						}
						catch (Exception ex)
						{
							_log.Error("Failed to download enclosure: " + enclosure.Url);
							_log.Debug("Exception: " + ex.ToString());
						}
					}
					// Only an item the callback accepts is recorded; a rejected one is offered
					// again on the next refresh.
					if (onNewFeedItemArrived(item))
					{
						cache.Add(uuid);
					}
				}
			}
			finally
			{
				cache.Save(FeedCachePath, FeedCacheFileName, FeedCacheFileName + ".bak");
			}
		}

		/// <summary>
		/// Downloads and parses the feed and returns its title.
		/// </summary>
		public string DownloadFeedTitle()
		{
			string title;
			// Unlike RefreshFeed, there is no 304 handling here, and any download or parse failure
			// reaches the caller.
			Parse(NetHelper.DownloadData(_link, false, _authentication, WebProxy, _feedID), out title);
			return title;
		}

		public override bool ValidateFeed(out string reason)
		{
			try
			{
				// The title is discarded. The feed is valid when it downloads and parses, and
				// otherwise the exception's message becomes the reason.
				DownloadFeedTitle();
			}
			catch (Exception ex)
			{
				reason = ex.Message;
				return false;
			}
			reason = null;
			return true;
		}

		public override bool IsValidFeed()
		{
			string reason;
			return ValidateFeed(out reason);
		}

		public override StringCollection GetFeedDataFiles()
		{
			StringCollection files = new StringCollection();
			files.Add(FeedCacheFileName);
			// Both names are listed whether or not the files exist.
			files.Add(FeedCacheFileName + ".bak");
			return files;
		}

		public override object Clone()
		{
			// MemberwiseClone shares reference fields, so Authentication is cloned to keep the
			// copy's credentials apart; the strings are immutable and need no copy.
			RssFeed feed = (RssFeed)MemberwiseClone();
			feed._authentication = (Authentication)_authentication.Clone();
			return feed;
		}

		public override FeedUpdateForm GetUpdateForm(OutputInterface outputInterface, Proxy webProxy, Authentication webAuthentication, bool addFeedTitleToDestinationFolder)
		{
			return new FeedInfoUpdateForm(outputInterface, webProxy, webAuthentication, addFeedTitleToDestinationFolder, this);
		}

		public override XmlNode ToXml(XmlDocument parentXml)
		{
			XmlNode node = parentXml.CreateElement("feed");
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "id", _feedID));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "link", _link));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "title", Title));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "destination-folder", DestinationFolder));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "enabled", Enabled));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "refresh-interval", RefreshInterval));
			node.AppendChild(_authentication.ToXml(parentXml));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "download-page-html", _downloadPageHTML));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "download-podcasts", _downloadPodcasts));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "translate", _shouldTranslate));
			// Times are written as tick counts, which FromXml turns back into DateTime values.
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "last-refresh", LastRefresh.Ticks));
			node.AppendChild(XmlHelper.CreateXmlElement(parentXml, "last-error-message", LastErrorMessageTime.Ticks));
			return node;
		}

		public static RssFeed FromXml(XmlNode node)
		{
			// Scalar values are read from the element names ToXml writes. The flags and interval
			// are parsed strictly, so a value bool.Parse or int.Parse can't read throws and no
			// feed is built.
			RssFeed feed = new RssFeed(XmlHelper.GetChildString(node, "id"), XmlHelper.GetChildString(node, "link"), XmlHelper.GetChildString(node, "title"), XmlHelper.GetChildString(node, "destination-folder"), bool.Parse(XmlHelper.GetChildString(node, "enabled")), int.Parse(XmlHelper.GetChildString(node, "refresh-interval")), Authentication.FromXml(XmlHelper.SelectSingleNode(node, "Authentication")), bool.Parse(XmlHelper.GetChildString(node, "download-page-html")), bool.Parse(XmlHelper.GetChildString(node, "download-podcasts")), bool.Parse(XmlHelper.GetChildString(node, "translate")));
			feed.LastRefresh = new DateTime(long.Parse(XmlHelper.GetChildString(node, "last-refresh")));
			feed.LastErrorMessageTime = new DateTime(long.Parse(XmlHelper.GetChildString(node, "last-error-message")));
			return feed;
		}

		#endregion //Feed Methods

		#region Helper Methods

		/// <summary>
		/// iCalendar data goes to ICalParser, anything else is read as XML by its news parser.
		/// </summary>
		private static ArrayList Parse(byte[] data, out string title)
		{
			// The bytes are decoded as UTF-8 only to detect the format. A BOM character and
			// leading whitespace are trimmed so a calendar still matches BEGIN:VCALENDAR, while
			// both parsers get the untrimmed bytes.
			string text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
			if (text.StartsWith("BEGIN:VCALENDAR"))
			{
				ICalParser iCal = new ICalParser(data);
				title = iCal.GetTitle();
				return iCal.GetItems();
			}
			XmlDocument doc = XmlHelper.Bytes2Xml(data);
			NewsParser parser = NewsParser.GetNewsParser(doc);
			title = parser.GetTitle(doc);
			return parser.GetNewsItems(doc);
		}

		#endregion //Helper Methods
	}
}
