/*
 * Models one incoming feed entry, a post or a meeting, and turns it into an HTML mail body that an
 * OutputInterface implementation receives through ProcessNewItem. The caller fills the properties,
 * then BuildHtmlMessageBody assembles the description, read-more links and any enclosure from
 * ExtraProperties and hands the markup to SetHtmlMessageBody. SetHtmlMessageBody rewrites every
 * non-mailto href into an absolute or redirected link using the owning Feed. HtmlMessageBody stays
 * null until one of those two methods runs, and ReplaceHtmlBodyString only edits it afterwards.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Web;
using System.Text;
using System.Globalization;

using GalriNo.Helpers;

namespace GalriNo.InputInterface
{
	public enum FeedItemType { PostItem = 0, MeetingItem = 1 };
	public class FeedItem
	{
		private FeedItemType _itemType;
		private String _author;
		private System.DateTime _publicationDate;
		private string _title;
		private string _description;
		private string _link;
		private string _destinationFolder = null;
		private string _guid = null;
		/// <summary>
		/// Defaults to en-US, but the setter accepts null, so BuildHtmlMessageBody checks for null
		/// before reading the language name.
		/// </summary>
		private CultureInfo _culture = new CultureInfo("en-US");
		private string _feedID = null;
		private Feed _feed = null;
		private string _conversation;
		private ArrayList _attachments;
		private static GalriNo.Helpers.ILog _log = GalriNo.Helpers.LogManager.GetLogger("GalriNo.InputInterface.FeedItem");
		
		public static string CRLF = "" + (char)13 + (char)10; //Cannot use Environment.NewLine - Make sure it is compatible for all OSs

		public string Author
		{
			get
			{
				return _author;
			}
			set
			{
				_author = value;
			}
		}

		public DateTime PublicationDate
		{
			get
			{
				return _publicationDate;
			}
			set
			{
				_publicationDate = value;
			}
		}

		public string Title
		{
			get
			{
				// Keeps callers such as GetCleanTitle from calling Trim on null when a caller has
				// set the title to null.
				if (_title == null)
				{
					return "";
				}
				else
				{
					return _title;
				}
			}
			set
			{
				_title = value;
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		public string Link
		{
			get
			{
				return _link;
			}
			set
			{
				_link = value;
			}
		}

		public System.Globalization.CultureInfo Culture
		{
			get
			{
				return _culture;
			}
			set
			{
				_culture = value;
			}
		}

		public string FeedID 
		{
			get
			{
				return _feedID;
			}
			set
			{
				_feedID = value;
			}
		}

		public string Conversation
		{
			get
			{
				return _conversation;
			}
			set
			{
				_conversation = value;
			}
		}

		public string Guid
		{
			get 
			{
				return _guid;
			}
			set
			{
				_guid = value;
			}
		}

		/// <summary>
		/// Free-form per-item values; BuildHtmlMessageBody reads the "enclosure" key and uses it
		/// only when the value is an Enclosure.
		/// </summary>
		private Hashtable _extraProperties = new Hashtable();

		public Hashtable ExtraProperties
		{
			get 
			{
				return _extraProperties;
			}
		}

		public Feed Feed
		{
			get 
			{
				return _feed;
			}
			set
			{
				_feed = value;
			}
		}

		public FeedItemType ItemType
		{
			get
			{
				return _itemType;
			}
		}

		public ArrayList Attachments
		{
			get
			{
				return _attachments;
			}
		}
		
		public FeedItem (FeedItemType itemType)
		{
			_itemType = itemType;
			_title = "";	//Prevent null!
			_attachments = new ArrayList();
		}

		public void AddAttachment(Attachment attach)
		{
			_attachments.Add(attach);
		}

		/// <summary>
		/// Only EmbeddedImageAttachment entries are searched, with an exact, case-sensitive match
		/// on the img tag link; the first match wins, and plain attachments or no match give null.
		/// </summary>
		public Attachment FindAttachment(string link)
		{
			foreach(Attachment a in Attachments)
			{
				if (a is EmbeddedImageAttachment)
				{
					EmbeddedImageAttachment ea = (EmbeddedImageAttachment)a;
					if (ea.CurrentImgTagLink == link)
					{
						return a;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same search as FindAttachment, but keyed on the file name.
		/// </summary>
		public Attachment FindAttachmentByFilename(string filename)
		{
			foreach(Attachment a in Attachments)
			{
				if (a is EmbeddedImageAttachment)
				{
					EmbeddedImageAttachment ea = (EmbeddedImageAttachment)a;
					if (ea.FileName == filename)
					{
						return a;
					}
				}
			}
			return null;
		}

		public void ClearAttachments()
		{
			_attachments.Clear();
		}

		public string GetOldUUID()
		{
			return _link;
		}

		/// <summary>
		/// Guid wins when set; otherwise the result is Link + "#" + Title, so link L and title T
		/// give "L#T". Link alone is returned only if the title was explicitly set to null.
		/// </summary>
		public string GetUUID()	//With a separator char '#' which does not fit all web servers
		{
			if (_guid != null)
			{
				return _guid;
			}
			else if (_title != null)
			{
				return _link + "#" + _title;
			}
			return _link;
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

		[XmlIgnore] private string _htmlMessageBody;

		[XmlIgnore] public string HtmlMessageBody
		{
			get 
			{
				return _htmlMessageBody;
			}
		}

		/// <summary>
		/// Builds the full HTML document, then routes it through SetHtmlMessageBody, so the stored
		/// body always has its hrefs rewritten; the description is appended raw, with no encoding.
		/// </summary>
		public void BuildHtmlMessageBody()
		{
			StringBuilder sHtml = new StringBuilder();
			sHtml.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 3.2//EN\">");
			sHtml.Append("<HTML>");	//MS Exchange wants HTML tag

			sHtml.Append("<meta http-equiv=\"Content-Type\" content=\"text/html\" /><BODY>");	//MS Exchange wants BODY tag

			if(Culture != null)
			{
				// Arabic and Hebrew text is wrapped in a right-to-left span that closes right
				// after the description, leaving the links below left-aligned.
				if(Culture.ThreeLetterWindowsLanguageName == "ARA" || Culture.ThreeLetterWindowsLanguageName == "HEB")
				{
					sHtml.Append("<SPAN DIR=\"RTL\">");	//Right to Left
				}
			}

			sHtml.Append("<P>");
			string desc = Description;
			if (desc == null)
			{
				desc = "";	//To avoid crashing
			}
			sHtml.Append(desc);	//We assume input contains HTML already
			sHtml.Append("</P>");

			if(Culture != null)
			{
				if(Culture.ThreeLetterWindowsLanguageName == "ARA" || Culture.ThreeLetterWindowsLanguageName == "HEB")
				{
					sHtml.Append("</SPAN>");
				}
			}

			sHtml.Append("<P ALIGN=\"LEFT\">"); //Always Left
			if (this.Link != null)
			{
				sHtml.Append("<A HREF=\"" + HttpUtility.HtmlAttributeEncode(Link) + "\">" + InputInterfaceRes.ReadMore + "</A><BR /><BR />");
				// The translation link is only added when the item belongs to a Feed that asks for
				// translation, and only in addition to the plain link.
				if (this.Feed != null && this.Feed.ShouldTranslate)
				{
					string gLink = GalriNo.InputInterface.Feed.BuildGoogleTranslateLink(this.Link);
					sHtml.Append("<A HREF=\"" + HttpUtility.HtmlAttributeEncode(gLink) + "\">" + InputInterfaceRes.ReadMore + " (Google Translate)</A>");
					sHtml.Append("<BR /><BR />");
				}
			}

			if(this.ExtraProperties.Contains("enclosure") && this.ExtraProperties["enclosure"] is Enclosure)
			{
				//Add link to Media link for this item
				Enclosure enc = (Enclosure)this.ExtraProperties["enclosure"];
				// Produces link text such as "Media link type: audio/mpeg, size: 4Kb"; the URL and
				// text are encoded separately because one sits in an attribute and the other in
				// element content.
				string encStr = "<A HREF=\"" + HttpUtility.HtmlAttributeEncode(enc.Url) + "\">Media link " + HttpUtility.HtmlEncode(enc.ToString()) + "</A>" + "<BR /><BR />";
				sHtml.Append(encStr);
			}

			string sGoogleLink = GetGoogleSearchLink();
			if (sGoogleLink != "")
			{
				sHtml.Append(sGoogleLink + "<BR /><BR />");
			}
			sHtml.Append("</P>");

			sHtml.Append("</BODY></HTML>");

			SetHtmlMessageBody(sHtml.ToString());
		}

		public string GetGoogleSearchLink()
		{
			return "";
		}

		/// <summary>
		/// Runs the Latin-letter translation first, then finds each anchor's href value; group 3 is
		/// the value with its optional quotes, so its index is where the replacement starts.
		/// </summary>
		public void SetHtmlMessageBody(string str)
		{
			str = StringHelper.TranslateLatinLettersToHtml(str);
			
			string hrefRegExp = @"(<a(?=[ \t\n\r\v])[^>]*)([ \t\n\r\v]href=)([" + @"""" + @"']?[^""" + @"'>]*[" + @"""" + @"']?)([^>]*>)";
			System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(hrefRegExp, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			System.Text.RegularExpressions.MatchCollection mc = r.Matches(str);
			SortedList hrefStartPosIndexAndLink = new SortedList();
			
			foreach (System.Text.RegularExpressions.Match m in mc)
			{
				int hrefStartPos = m.Groups[3].Index;
				// Trailing slashes are trimmed before storing, and the trimmed length is what gets
				// cut out when the link is replaced.
				string aLink = m.Groups[3].Value.TrimEnd("/".ToCharArray());

				//Avoid inserting a 'redirection thru GalriNo' on Emial links
				string cleanLink = aLink.Trim("\"' \t".ToCharArray());	//MUST contain the double quote!
				// mailto links are left out of the list, so they are never rewritten.
				if (!cleanLink.ToLower().StartsWith("mailto:"))
				{
					hrefStartPosIndexAndLink.Add(hrefStartPos, aLink);
				}
			}
			
			// Walks matches from the highest start position down, so replacing a later link never
			// shifts the indexes of earlier ones still to be processed.
			for (int i = hrefStartPosIndexAndLink.Count - 1; i >= 0; i--)
			{
				int hrefStartPos = (int)hrefStartPosIndexAndLink.GetKey(i);
				string originalFoundLink = (string)hrefStartPosIndexAndLink.GetByIndex(i);
				string linkRelativeOrAbsolute = originalFoundLink;
				string anchor = originalFoundLink.Trim("\"' \t\r\n".ToCharArray());	//MUST contain the double quote!
				try
				{
					// A relative value such as "page.html" is resolved against the feed's address
					// and written back in double quotes; if Feed is null or resolving throws, the
					// catch logs it and that link stays as it was.
					anchor = GalriNo.Helpers.NetHelper.FixUrlRelativeToAbsolute(anchor, this.Feed.FeedHttpLink);
					if (!this.Feed.RedirectLinksThruGalriNoSite)
					{
						str = str.Substring(0, hrefStartPos) + "\"" + anchor + "\"" + str.Substring(hrefStartPos + linkRelativeOrAbsolute.Length);
					}
					else
					{
						str = str.Substring(0, hrefStartPos) + "\"" + Feed.BuildRedirectLinkThruGalriNoSite(anchor) + "\"" + str.Substring(hrefStartPos + linkRelativeOrAbsolute.Length);
					}	
				}
				catch(Exception e)
				{
					string action = null;
					if (this.Feed != null)
					{
						action = Feed.FeedHttpLink;
					}
					GalriNo.InputInterface.FeedItem._log.Error( string.Format("Failed to fixed relative link: '{0}', on item link '{1}' (Feed: {2}), with error: {3}", anchor, Link, action, e.ToString()));
				}
			}
			_htmlMessageBody = str;
		}

		/// <summary>
		/// Does nothing before a body has been built or set.
		/// </summary>
		public void ReplaceHtmlBodyString(string oldValue, string newValue)
		{
			if(_htmlMessageBody != null)
			{
				_htmlMessageBody = _htmlMessageBody.Replace(oldValue, newValue);
			}
		}

		/// <summary>
		/// Strips markup from the title: wraps it in &lt;A&gt; (unless it already starts with
		/// &lt;XML), drops &lt;br&gt; variants, escapes '&amp;', parses it as XML and keeps the
		/// inner text. For example, " Hi &lt;b&gt;there&lt;/b&gt; &amp; co" becomes "Hi there &amp;
		/// co".
		/// </summary>
		public string GetCleanTitle()
		{
			string newTitle = null;
			try
			{
				newTitle = Title.Trim();
				if(!newTitle.ToUpper().StartsWith("<XML"))
				{
					newTitle = "<A>" + newTitle + "</A>";
				}

				//'<br>' bug fix - stop software element crash
                newTitle = newTitle.Replace("<br>", "");
				newTitle = newTitle.Replace("<BR>", "");
                newTitle = newTitle.Replace("</br>", "");
                newTitle = newTitle.Replace("</BR>", "");

				//Replace '&' with '&amp;' to avoid GalriNo crash
				newTitle = newTitle.Replace("&", "&amp;");

				//Remove markup removing untrusted/unrecognized/unparsable web page HTML tags..
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(newTitle);
				newTitle = xmlDoc.InnerText;
			}
			catch
			{
				// Any parse failure falls back to the trimmed raw title, which still goes through
				// the symbol translation below.
				newTitle = Title.Trim();
			}
			newTitle = StringHelper.TranslateHtmlToSymbols(newTitle);
			return newTitle;
		}
	}

	/// <summary>
	/// A meeting item whose date, recurrence and reminder objects are created in the constructor,
	/// so they are never null unless replaced.
	/// </summary>
	public class CalendarItem : FeedItem
	{
		private string _location;
		private bool _isRecurringEvent;
		
		private SingleEventDateTime _singleEventDateTime;
		private RecurringEventDateTime _recurringEventDateTime;

		private Remainder _remainder;

		public bool IsRecurringEvent
		{
			get
			{
				return _isRecurringEvent;
			}
			set 
			{
				_isRecurringEvent = value;
			}
		}
		
		public SingleEventDateTime SingleEventDateTime
		{
			get
			{
				return _singleEventDateTime;
			}
		}

		public RecurringEventDateTime RecurringEventDateTime
		{
			get
			{
				return _recurringEventDateTime;
			}
		}

		public string Location
		{
			get
			{
				return _location;
			}
			set
			{
				_location = value;
			}
		}

		public Remainder Remainder
		{
			get
			{
				return _remainder;
			}
		}

		public CalendarItem(): 
			base(FeedItemType.MeetingItem)
		{
			_isRecurringEvent = false;
			_recurringEventDateTime = new RecurringEventDateTime();
			_singleEventDateTime = new SingleEventDateTime();
			_location = "";
			_remainder = new Remainder();
		}
	}



	public class Enclosure
	{
		public string Url;
		public string Type;
		public int Length;
		public byte[] Data;

		public Enclosure()
		{
			Url = null;
			Type = null;
			Length = 0;
			Data = null;
		}

		/// <summary>
		/// Returns only the details, with no parentheses; the size uses integer division, so 5000
		/// bytes shows as "4Kb" and anything under 1024 shows as "0Kb". Empty Type and zero Length
		/// give an empty string.
		/// </summary>
		public override string ToString()
		{
			string parenthis = "";
			if (Type != null && Type != "")
			{
				parenthis = "type: " + Type;
			}
			if (Length > 0)
			{
				if(parenthis != "")
				{
					parenthis += ", ";
				}
				parenthis += "size: " + Length / 1024 + "Kb";
			}
			return parenthis;
		}
	}

	public class Attachment : IComparable
	{
		public string FileName;
		public byte[] Data;
		public bool DuplicatedData;
		public int Position;

		/// <summary>
		/// Orders attachments by descending Position: this at 1 against another at 3 returns 1, so
		/// the higher position sorts first. Passing anything other than an Attachment throws on the
		/// cast.
		/// </summary>
		public int CompareTo(Object obj)
		{
			Attachment a = (Attachment)obj;
			if (a.Position == Position)
			{
				return 0;
			}
			else if (a.Position > Position)
			{
				return 1;
			}
			return -1;
		}
	}

	public class EmbeddedImageAttachment : Attachment
	{
		/// <summary>
		/// The link as written in the item's img tag, which FindAttachment matches against.
		/// </summary>
		public string CurrentImgTagLink;
	}

	public interface OutputInterface: IDisposable
	{
		string FolderSeperator
		{
			get;
		}
		/// <summary>
		/// Receives a FeedItem and returns a bool result for it.
		/// </summary>
		bool ProcessNewItem(FeedItem item);
		void SetDefaultFolder(string defaultFolder);
		string GetDefaultFolder();
		bool IsValidFolderForMessages(string folder);
		string PickFolder();
		bool IsOffline();
	}
}
