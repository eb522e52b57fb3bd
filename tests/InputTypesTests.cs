/*
 * Exercises the feed input side: a parser for each feed format, RssFeed refresh against a local
 * TestServer, the feed settings dialog, iCalendar content lines, Bloglines OPML import and NNTP
 * account storage. Refresh tests hand items to a delegate that collects them, so each test sees
 * exactly what RefreshFeed delivered and in what order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using GalriNo.Helpers;
using GalriNo.InputInterface;
using GalriNo.InputTypes.Bloglines;
using GalriNo.InputTypes.iCal;
using GalriNo.InputTypes.Nntp;
using GalriNo.InputTypes.Rss;
using Xunit;

namespace GalriNo.Tests
{
	public class InputTypesTests
	{
		public InputTypesTests()
		{
			// xUnit builds a new instance for every test, so each test gets its own empty cache
			// directory. No test sees items that another one has already marked as seen.
			Feed.FeedCachePath = TestPaths.NewDirectory();
		}

		private static ArrayList ParseDocument(string text, out string title)
		{
			// Runs text through the same path a downloaded feed takes: bytes to XML, a parser
			// chosen by the document, then its title and items.
			XmlDocument doc = XmlHelper.Bytes2Xml(Encoding.UTF8.GetBytes(text));
			NewsParser parser = NewsParser.GetNewsParser(doc);
			title = parser.GetTitle(doc);
			return parser.GetNewsItems(doc);
		}

		private static RssFeed NewFeed(string link, bool downloadPageHTML, bool downloadPodcasts)
		{
			// A fresh GUID as the ID gives every feed its own cache. The folder argument is what
			// items report as DestinationFolder, and the two switches turn page downloading and
			// podcast downloading on.
			return new RssFeed(Guid.NewGuid().ToString(), link, "Feed", "Feeds\\Test", true, 0, new Authentication(), downloadPageHTML, downloadPodcasts, false);
		}

		private static ArrayList Refresh(RssFeed feed)
		{
			ArrayList items = new ArrayList();
			// Collects every item that RefreshFeed hands over, in order. An exception thrown here
			// reaches the caller, which RefreshFailuresLoseNoItem relies on.
			feed.RefreshFeed(delegate(FeedItem item) { items.Add(item); return true; }, null);
			return items;
		}

		[Fact]
		public void ParsersReadEachFeedFormat()
		{
			string title;
			FeedItem item = (FeedItem)ParseDocument(FeedDocuments.Rss("Rss Title", FeedDocuments.RssItem("R", "http://example.org/r", "http://example.org/a.mp3")), out title)[0];
			Assert.Equal("Rss Title", title);
			Assert.Equal("R", item.Title);
			Assert.Equal("http://example.org/r", item.Link);
			Assert.Equal("<b>R text</b>", item.Description);
			Assert.Equal("ann@example.org", item.Author);
			Assert.Equal("http://example.org/r", item.Guid);
			Assert.Equal(new DateTime(2005, 1, 10, 8, 0, 0), item.PublicationDate.ToUniversalTime());
			Assert.Equal("he", item.Culture.TwoLetterISOLanguageName);
			Enclosure enclosure = (Enclosure)item.ExtraProperties["enclosure"];
			Assert.Equal("http://example.org/a.mp3", enclosure.Url);
			Assert.Equal(2048, enclosure.Length);
			// A Hebrew feed's body is written right to left.
			item.BuildHtmlMessageBody();
			Assert.Contains("DIR=\"RTL\"", item.HtmlMessageBody);

			item = (FeedItem)ParseDocument(FeedDocuments.Atom1, out title)[0];
			Assert.Equal("Atom Title", title);
			Assert.Equal("http://example.org/a1", item.Link);
			Assert.Equal("urn:a1", item.Guid);
			Assert.Equal("Ann", item.Author);
			Assert.Contains("<p>Hi</p>", item.Description);
			Assert.Equal(new DateTime(2005, 1, 10, 8, 0, 0), item.PublicationDate.ToUniversalTime());

			item = (FeedItem)ParseDocument(FeedDocuments.Atom03, out title)[0];
			Assert.Equal("Old Title", title);
			Assert.Equal("http://example.org/b1", item.Link);
			Assert.Equal("<p>Hi</p>", item.Description);
			Assert.Equal(new DateTime(2005, 1, 10, 8, 0, 0), item.PublicationDate.ToUniversalTime());

			item = (FeedItem)ParseDocument(FeedDocuments.Rdf, out title)[0];
			Assert.Equal("Rdf Title", title);
			Assert.Equal("R1", item.Title);
			Assert.Equal("Rae", item.Author);
			// The RDF item has no guid, so its UUID is built from the link and the title joined by
			// '#'.
			Assert.Equal("http://example.org/r1#R1", item.GetUUID());
			Assert.Equal("en-US", item.Culture.Name);

			// An RSS version the parsers do not know throws a plain Exception, not a subtype,
			// because Assert.Throws checks the exact type.
			Assert.Throws<Exception>(() => ParseDocument("<rss version=\"3.0\"><channel/></rss>", out title));
		}

		[Fact]
		public void RefreshHandsOverNewItemsOnce()
		{
			using (TestServer server = new TestServer())
			{
				string link = server.Add("feed.xml", FeedDocuments.Rss("T", FeedDocuments.RssItem("One", server.BaseUrl + "1", null) + FeedDocuments.RssItem("Two", server.BaseUrl + "2", null)));
				RssFeed feed = NewFeed(link, false, false);

				ArrayList items = Refresh(feed);
				// Both items are new on the first refresh. Each one carries the feed object, its
				// ID and the folder the feed was made with, and its HTML body includes the
				// description.
				Assert.Equal(2, items.Count);
				FeedItem first = (FeedItem)items[0];
				Assert.Same(feed, first.Feed);
				Assert.Equal(feed.FeedID, first.FeedID);
				Assert.Equal("Feeds\\Test", first.DestinationFolder);
				Assert.Contains("<b>One text</b>", first.HtmlMessageBody);

				// A second refresh of unchanged content gives nothing, because the first refresh
				// recorded both items in the feed's cache file.
				Assert.Empty(Refresh(feed));
				Assert.True(File.Exists(feed.FeedCacheFileName));
			}
		}

		[Fact]
		public void RefreshEmbedsPageImagesAndPodcasts()
		{
			using (TestServer server = new TestServer())
			{
				byte[] picture = { 1, 2, 3 };
				byte[] podcast = { 4, 5 };
				server.Add("pic.png", picture);
				server.Add("a.mp3", podcast);
				// The page's stylesheet and the one it imports import each other.
				server.Add("a.css", "@import url(b.css);\na { color: red; }");
				server.Add("b.css", "@import url(a.css);\nb { color: blue; }");
				// The page imports a.css, and the imports cycle back to a.css. Each rule appearing
				// exactly once shows that the cycle is followed once and each sheet is inlined a
				// single time.
				server.Add("page.html", "<html><head><style>@import url(a.css);</style></head><body><p>Page</p><img src=\"pic.png\"></body></html>");
				string link = server.Add("feed.xml", FeedDocuments.Rss("T", FeedDocuments.RssItem("One", server.BaseUrl + "page.html", server.BaseUrl + "a.mp3")));

				FeedItem item = (FeedItem)Refresh(NewFeed(link, true, true))[0];
				Assert.Contains("<p>Page</p>", item.HtmlMessageBody);
				Assert.Single(Regex.Matches(item.HtmlMessageBody, "color: red"));
				Assert.Single(Regex.Matches(item.HtmlMessageBody, "color: blue"));
				// The page image comes first, as an embedded attachment named after its file, then
				// the enclosure. Each carries the bytes the server served.
				Assert.Equal(2, item.Attachments.Count);
				EmbeddedImageAttachment image = Assert.IsType<EmbeddedImageAttachment>(item.Attachments[0]);
				Assert.Equal("pic.png", image.FileName);
				Assert.Equal(picture, image.Data);
				Attachment enclosure = (Attachment)item.Attachments[1];
				Assert.Equal("a.mp3", enclosure.FileName);
				Assert.Equal(podcast, enclosure.Data);
			}
		}

		[Fact]
		public void RefreshFailuresLoseNoItem()
		{
			using (TestServer server = new TestServer())
			{
				string link = server.Add("feed.xml", FeedDocuments.Rss("T", FeedDocuments.RssItem("A", server.BaseUrl + "a", null) + FeedDocuments.RssItem("B", server.BaseUrl + "b", server.BaseUrl + "missing.mp3") + FeedDocuments.RssItem("C", server.BaseUrl + "c", null)));

				// An enclosure that answers 404 is left out; its item and the ones after it arrive.
				ArrayList items = Refresh(NewFeed(link, false, true));
				Assert.Equal(3, items.Count);
				Assert.Empty(((FeedItem)items[1]).Attachments);

				// When the output fails on an item, the items filed before it are not handed over again.
				RssFeed feed = NewFeed(link, false, false);
				Assert.Throws<IOException>(() => feed.RefreshFeed(delegate(FeedItem item)
				{
					if (item.Title == "B")
					{
						throw new IOException("folder full");
					}
					return true;
				}, null));
				items = Refresh(feed);
				// B, whose filing failed, and C, which was never reached, are delivered on the
				// next refresh.
				Assert.Equal(new[] { "B", "C" }, new[] { ((FeedItem)items[0]).Title, ((FeedItem)items[1]).Title });
			}
		}

		[Fact]
		public void NotModifiedAnswerIsNoError()
		{
			using (TestServer server = new TestServer())
			{
				server.LastModified = "Mon, 10 Jan 2005 08:00:00 GMT";
				RssFeed feed = NewFeed(server.Add("feed.xml", FeedDocuments.Rss("T", FeedDocuments.RssItem("One", server.BaseUrl + "1", null))), false, false);
				// The first answer carries Last-Modified. The second request sends
				// If-Modified-Since and gets 304, which counts as an empty refresh, not an error.
				Assert.Single(Refresh(feed));
				Assert.Empty(Refresh(feed));
				Assert.Equal(1, server.NotModifiedAnswers);

				// A server that validates by ETag alone answers 304 to If-None-Match.
				server.LastModified = null;
				server.ETag = "\"v1\"";
				feed = NewFeed(server.Add("other.xml", FeedDocuments.Rss("T", FeedDocuments.RssItem("One", server.BaseUrl + "1", null))), false, false);
				Assert.Single(Refresh(feed));
				Assert.Empty(Refresh(feed));
				Assert.Equal(2, server.NotModifiedAnswers);
			}
		}

		[Fact]
		public void CalendarFeedGivesAppointments()
		{
			using (TestServer server = new TestServer())
			{
				RssFeed feed = NewFeed(server.Add("cal.ics", FeedDocuments.Calendar), false, false);
				Assert.Equal("Cal", feed.DownloadFeedTitle());
				ArrayList items = Refresh(feed);
				Assert.Equal(2, items.Count);

				CalendarItem meeting = (CalendarItem)items[0];
				Assert.Equal("Meeting, big", meeting.Title);
				Assert.Equal("Room 1, Building B", meeting.Location);
				Assert.Equal(new DateTime(2005, 1, 10, 8, 0, 0), meeting.SingleEventDateTime.StartTime);
				// The alarm's own DURATION does not change the event's.
				Assert.Equal(new DateTime(2005, 1, 10, 9, 30, 0), meeting.SingleEventDateTime.EndTime);
				// PT1H30M is 90 minutes, so an 08:00 start ends at 09:30.
				Assert.Equal(90, meeting.SingleEventDateTime.Duration);
				Assert.True(meeting.Remainder.IsSet);
				// The alarm's TRIGGER of -PT15M becomes a reminder 15 minutes before the start.
				Assert.Equal(15, meeting.Remainder.MinutesBeforeStart);

				// An all-day event's duration is rounded up to whole days.
				CalendarItem holiday = (CalendarItem)items[1];
				Assert.True(holiday.SingleEventDateTime.AllDayEvent);
				// P1DT1H from a date-only start is 25 hours. Rounded up, that is two whole days,
				// so the end falls two days after the start.
				Assert.Equal(new DateTime(2005, 1, 13), holiday.SingleEventDateTime.EndTime);
				Assert.False(holiday.Remainder.IsSet);
			}
		}

		[Fact]
		public void ValidateFeedGivesReasonForNoFeed()
		{
			using (TestServer server = new TestServer())
			{
				string reason;
				Assert.False(NewFeed(server.Add("page.html", "<html><body>No feed</body></html>"), false, false).ValidateFeed(out reason));
				// An HTML page is refused with a reason naming html, and a missing file with a
				// reason naming the 404 status.
				Assert.Contains("html", reason);
				Assert.False(NewFeed(server.BaseUrl + "missing.xml", false, false).ValidateFeed(out reason));
				Assert.Contains("404", reason);
			}
		}

		[Fact]
		public void FeedDialogFetchesTitleAndBuildsFeed()
		{
			using (TestServer server = new TestServer())
			using (FeedInfoUpdateForm form = new FeedInfoUpdateForm(new RecordingOutput(), new Proxy(), new Authentication(), true))
			{
				string link = server.Add("feed.xml", FeedDocuments.Rss("Served", FeedDocuments.RssItem("One", server.BaseUrl + "1", null)));
				form.Show();
				Control(form, "textBoxFeedLink").Text = link;
				// Validating the link field fetches the feed and fills in its title. The folder
				// Tag is RecordingOutput's default folder and separator followed by that title.
				Handler(form, "textBoxFeedLink_Validated", EventArgs.Empty);
				Assert.Equal("Served", Control(form, "textBoxFeedTitle").Text);
				Assert.Equal("Feeds\\Served", Control(form, "textBoxDestFolder").Tag);

				Control(form, "textBoxRefreshInterval").Text = "300";
				((CheckBox)Control(form, "checkBoxDownloadPodcasts")).Checked = true;
				((RadioButton)Control(form, "radioButtonAuthCustom")).Checked = true;
				Control(form, "textBoxAuthCustomUsername").Text = "user";
				// DialogResult is set to OK before the Closing handler runs, because the handler
				// checks it. Cancel staying false means the entries were accepted.
				form.DialogResult = DialogResult.OK;
				CancelEventArgs closing = new CancelEventArgs();
				Handler(form, "FeedInfoUpdateForm_Closing", closing);
				Assert.False(closing.Cancel);

				RssFeed feed = (RssFeed)form.Feed;
				Assert.Equal(link, feed.Link);
				Assert.Equal("Served", feed.Title);
				Assert.Equal("Feeds\\Served", feed.DestinationFolder);
				Assert.Equal(300, feed.RefreshInterval);
				Assert.True(feed.DownloadPodcasts);
				Assert.Equal(EAuthenticationMode.Custom, feed.Authentication.Mode);
				Assert.Equal("user", feed.Authentication.Username);
			}
		}

		internal static Control Control(Form form, string name)
		{
			// Gets a non-public instance field of the form, such as a control, by its name. A name
			// with no such field makes this call throw.
			return (Control)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		internal static void Handler(Form form, string name, EventArgs e)
		{
			// Calls a non-public event handler by name, with the form itself as the sender, as
			// Windows Forms does when it raises the event.
			form.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, e });
		}

		[Fact]
		public void TokenParsesContentLines()
		{
			// A quoted parameter value keeps its comma and loses its quotes. The part after the
			// first unquoted colon is the value, colons inside it included.
			Token token = Token.Parse("ORGANIZER;CN=\"Doe, J\";ROLE=CHAIR:mailto:j@example.org");
			Assert.Equal("ORGANIZER", token.Name);
			Assert.Equal("Doe, J", token.Attributes["CN"]);
			Assert.Equal("CHAIR", token.Attributes["ROLE"]);
			Assert.Equal("mailto:j@example.org", token.Value);
			// Text turns backslash-comma, backslash-semicolon and a double backslash into one
			// character each, while backslash-n stays as written.
			Assert.Equal("a,b;c\\d\\ne", Token.Parse("DESCRIPTION:a\\,b\\;c\\\\d\\ne").Text);
			Assert.Null(Token.Parse("no content line"));
			Assert.Null(Token.Parse(":value only"));
		}

		[Fact]
		public void BloglinesOpmlGivesFolderPaths()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<opml><body><outline title=\"Subscriptions\"><outline title=\"Tech\"><outline title=\"Blogs\"><outline title=\"Feed A\" type=\"rss\" BloglinesIgnore=\"0\" BloglinesUnread=\"3\" BloglinesSubId=\"11\"/></outline></outline><outline text=\"untitled\"/></outline></body></opml>");
			ArrayList entries = BloglinesOpml.ParseDoc(doc);
			// Three entries come back, a folder first and the feed third. The feed's folder path
			// leaves out the outer Subscriptions outline.
			Assert.Equal(3, entries.Count);
			BloglinesOpml feed = (BloglinesOpml)entries[2];
			Assert.Equal(EBloglinesType.Folder, ((BloglinesOpml)entries[0]).BloglinesType);
			Assert.Equal(EBloglinesType.Rss, feed.BloglinesType);
			Assert.Equal("Tech\\Blogs\\Feed A", feed.GetFolder("\\"));
			// A BloglinesIgnore of 0 gives NotifyOnNew true, and the unread count and sub ID are
			// read from their attributes.
			Assert.True(feed.NotifyOnNew);
			Assert.Equal(3, feed.UnreadMessages);
			Assert.Equal("11", feed.BloglinesID);

			doc.LoadXml("<opml><body><outline title=\"X\" type=\"atom\"/></body></opml>");
			Assert.Throws<Exception>(() => BloglinesOpml.ParseDoc(doc));
		}

		[Fact]
		public void NntpAccountsAreStoredReadBackAndRemoved()
		{
			// The path is set first, so the accounts file is written under this test's own
			// directory.
			NntpAccountManager.NntpDataFilesPath = TestPaths.NewDirectory();
			NntpAccountManager manager = NntpAccountManager.GetInstance();
			NntpAccount account = new NntpAccount("news-1");
			manager.AddAccount(account);
			// Store writes the accounts file before the account is removed, so the file still
			// lists the account for FromXml to read back.
			manager.Store();

			manager.RemoveAccount(account);
			Assert.Null(manager.GetAccountByID("news-1"));
			XmlDocument stored = new XmlDocument();
			stored.Load(NntpAccountManager.NntpAccountsFileName);
			manager.FromXml(stored);
			Assert.Equal("news-1", manager.GetAccountByID("news-1").AccountID);

			manager.RemoveAccount(manager.GetAccountByID("news-1"));
			Assert.Empty(manager.GetAllAccounts());
		}
	}
}
