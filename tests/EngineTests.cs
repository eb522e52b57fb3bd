/*
 * Tests the feed engine and its forms against a local TestServer, with a RecordingOutput that
 * collects delivered items. The tests cover settings that round-trip through SettingsForm,
 * refreshes that respect enabled state, due time and offline mode, a failing feed that reports
 * only once, a feed list dialog that toggles and removes feeds, and a feed list that loads back
 * unchanged after saving. Each test instance has its own temporary directory, which the
 * constructor also sets as the static feed cache path. NewFeeds loads settings and the feed list
 * from that directory and keeps the configuration in _appConfig, so a test can change settings
 * that the built Feeds object already uses.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GalriNo.Engine;
using GalriNo.Helpers;
using GalriNo.InputInterface;
using GalriNo.InputTypes.Rss;
using Xunit;

namespace GalriNo.Tests
{
	public class EngineTests
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so each test gets a fresh directory.
		/// </summary>
		private readonly string _dir = TestPaths.NewDirectory();

		public EngineTests()
		{
			// FeedCachePath is static, so it is set here before any feed of this test is created.
			Feed.FeedCachePath = _dir;
		}

		private static RssFeed NewFeed(string link, bool enabled, int refreshInterval, bool translate)
		{
			// A random ID per feed keeps feeds on the same link apart in the cache; the three
			// flags are DownloadPageHTML, DownloadPodcasts and ShouldTranslate, in that order.
			return new RssFeed(Guid.NewGuid().ToString(), link, "Feed", "Feeds\\Test", enabled, refreshInterval, new Authentication(), false, false, translate);
		}

		private AppConfiguration _appConfig;

		private Feeds NewFeeds(RecordingOutput output, params Feed[] list)
		{
			// Proxy None sends requests straight to the local server; zh-CN is the language the
			// translate test looks for as tl=zh-CN.
			_appConfig = AppConfiguration.Load(Path.Combine(_dir, "settings.xml"));
			_appConfig.Proxy = new Proxy(EProxyMode.None);
			_appConfig.TranslateToLang = "zh-CN";
			// Calling NewFeeds again on the same file is how the tests check what was saved.
			Feeds feeds = Feeds.Load(Path.Combine(_dir, "feeds.xml"), _appConfig, output);
			foreach (Feed feed in list)
			{
				feeds.Add(feed);
			}
			return feeds;
		}

		[Fact]
		public void SettingsFormLoadsAndAppliesConfiguration()
		{
			string file = Path.Combine(_dir, "settings.xml");
			AppConfiguration appConfig = AppConfiguration.Load(file);
			// A fresh settings file gives these defaults: interval 600, first refresh 5, error
			// emails on.
			Assert.Equal(600, appConfig.RefreshInterval);
			Assert.Equal(5, appConfig.TimeBeforeFirstRefresh);
			Assert.True(appConfig.SendErrorEmails);
			appConfig.RefreshInterval = 900;
			appConfig.DefaultDestinationDirectory = "Store\\News";
			appConfig.Proxy = new Proxy(EProxyMode.Custom, "127.0.0.1", 3128, true, null);
			appConfig.CultureInfo = new System.Globalization.CultureInfo("de");
			appConfig.TranslateToLang = "zh-CN";
			appConfig.Save();

			// The form gets a freshly loaded configuration, so its fields show exactly what Save
			// wrote.
			using (SettingsForm form = new SettingsForm(new RecordingOutput(), AppConfiguration.Load(file)))
			{
				Assert.Equal("900", InputTypesTests.Control(form, "textBoxRefreshInterval").Text);
				Assert.Equal("Store\\News", InputTypesTests.Control(form, "textBoxDefaultFolder").Text);
				Assert.True(((RadioButton)InputTypesTests.Control(form, "radioButtonProxyCustom")).Checked);
				Assert.Equal("3128", InputTypesTests.Control(form, "textBoxProxyCustomPort").Text);
				Assert.Equal(new System.Globalization.CultureInfo("de").NativeName, ((ComboBox)InputTypesTests.Control(form, "comboBoxLanguage")).SelectedItem.ToString());
				Assert.Equal("Feeds", form.OriginalBaseFolder);

				InputTypesTests.Control(form, "textBoxRefreshInterval").Text = "1200";
				((CheckBox)InputTypesTests.Control(form, "checkBoxDisableErrorEmails")).Checked = true;
				((RadioButton)InputTypesTests.Control(form, "radioButtonAuthCustom")).Checked = true;
				InputTypesTests.Control(form, "textBoxAuthUsername").Text = "user";
				InputTypesTests.Control(form, "textBoxAuthPassword").Text = "secret";

				// A port that is no number is refused with a message before anything is saved.
				InputTypesTests.Control(form, "textBoxProxyCustomPort").Text = "31a";
				System.ComponentModel.CancelEventArgs validating = new System.ComponentModel.CancelEventArgs();
				// The answer is queued before the handler runs, because the handler's modal box
				// would otherwise block the test.
				AnswerMessageBox(DialogResult.OK);
				InputTypesTests.Handler(form, "textBoxProxyCustomPort_Validating", validating);
				// Cancel set to true keeps focus on the bad port; the 3129 entered next is the
				// value Apply saves.
				Assert.True(validating.Cancel);
				InputTypesTests.Control(form, "textBoxProxyCustomPort").Text = "3129";
				InputTypesTests.Handler(form, "buttonApply_Click", EventArgs.Empty);
			}

			AppConfiguration saved = AppConfiguration.Load(file);
			Assert.Equal(1200, saved.RefreshInterval);
			Assert.False(saved.SendErrorEmails);
			Assert.Equal(EAuthenticationMode.Custom, saved.Authentication.Mode);
			Assert.Equal("secret", saved.Authentication.PlainTextPassword);
			Assert.Equal("127.0.0.1", saved.Proxy.Address);
			Assert.Equal(3129, saved.Proxy.Port);
			// The German culture is stored as its name, de, and the translate language survives
			// unchanged.
			Assert.Equal("de", saved.Lang);
			Assert.Equal("zh-CN", saved.TranslateToLang);
		}

		[Fact]
		public void RefreshDeliversItemsWithTranslateLanguage()
		{
			using (TestServer server = new TestServer())
			{
				RecordingOutput output = new RecordingOutput();
				Feeds feeds = NewFeeds(output, NewFeed(server.Add("feed.xml", FeedDocuments.Rss("T", FeedDocuments.RssItem("One", server.BaseUrl + "1", null))), true, 0, true));
				// true forces the refresh, whatever the feed's due time.
				feeds.RefreshFeeds(true);
				FeedItem item = Assert.Single(output.Items);
				Assert.Contains("tl=zh-CN", item.HtmlMessageBody);
				// The translate placeholder in the body is replaced by the configured language.
				Assert.DoesNotContain(Feed.GoogleTranslateDestLanguagePlaceHolder, item.HtmlMessageBody);
			}
		}

		[Fact]
		public void FailingFeedSendsOneErrorItemADay()
		{
			using (TestServer server = new TestServer())
			{
				RecordingOutput output = new RecordingOutput();
				// missing.xml is never added to the server, so fetching it gives a 404.
				RssFeed feed = NewFeed(server.BaseUrl + "missing.xml", true, 0, false);
				Feeds feeds = NewFeeds(output, feed);
				feeds.RefreshFeeds(true);
				FeedItem item = Assert.Single(output.Items);
				Assert.Contains("Feed", item.Title);
				Assert.Contains("404", item.HtmlMessageBody);
				// The error item is filed into the failing feed's own folder.
				Assert.Equal("Feeds\\Test", item.DestinationFolder);

				// A second forced refresh the same day adds no second error item, so the count
				// stays at one.
				feeds.RefreshFeeds(true);
				Assert.Single(output.Items);
			}
		}

		[Fact]
		public void RefreshSkipsDisabledNotDueAndOffline()
		{
			using (TestServer server = new TestServer())
			{
				string link = server.Add("feed.xml", FeedDocuments.Rss("T", FeedDocuments.RssItem("One", server.BaseUrl + "1", null)));
				RecordingOutput output = new RecordingOutput();
				// Interval 3600 with the last refresh 30 minutes ago is not yet due.
				RssFeed notDue = NewFeed(link, true, 3600, false);
				notDue.LastRefresh = DateTime.Now.AddMinutes(-30);
				// Interval 0 falls back to the global interval (600 by default), and 5 minutes
				// since the last refresh is not yet due.
				RssFeed globalInterval = NewFeed(link, true, 0, false);
				globalInterval.LastRefresh = DateTime.Now.AddMinutes(-5);
				Feeds feeds = NewFeeds(output, NewFeed(link, false, 0, false), notDue, globalInterval);

				// Unforced: the disabled feed is skipped and the other two are not due, so nothing
				// is delivered.
				feeds.RefreshFeeds(false);
				Assert.Empty(output.Items);

				// Forced, the disabled feed still stays out; offline with the setting on, nothing runs.
				output.Offline = true;
				// _appConfig is the same object Feeds.Load received, so this change reaches the
				// existing Feeds.
				_appConfig.DontRefreshWhenOffline = true;
				feeds.RefreshFeeds(true);
				Assert.Empty(output.Items);

				output.Offline = false;
				feeds.RefreshFeeds(true);
				// Forced and online, the two enabled feeds run even though they are not due; the
				// disabled one still stays out.
				Assert.Equal(2, output.Items.Count);
			}
		}

		[Fact]
		public void FeedListDialogShowsSwitchesAndRemovesFeeds()
		{
			using (TestServer server = new TestServer())
			{
				RssFeed feed = NewFeed(server.Add("feed.xml", FeedDocuments.Rss("T", FeedDocuments.RssItem("One", server.BaseUrl + "1", null))), true, 0, false);
				Feeds feeds = NewFeeds(new RecordingOutput(), feed);
				feeds.RefreshFeeds(true);
				feeds.RefreshFeeds(true);
				using (FeedListForm form = new FeedListForm(feeds, _appConfig, new RecordingOutput()))
				{
					form.Show();
					DataGridView grid = (DataGridView)InputTypesTests.Control(form, "dataGridViewFeeds");
					Assert.Equal(feed.FeedID, grid.Rows[0].Cells[Feed.ColumnName_ID].Value);
					// Column 6 is read by position; an interval of 0 is shown as Global.
					Assert.Equal("Global", grid.Rows[0].Cells[6].Value);
					grid.Rows[0].Selected = true;
					// With the row selected, the button flips the feed from enabled to disabled
					// and updates the grid cell.
					InputTypesTests.Handler(form, "buttonEnable_Click", EventArgs.Empty);
					Assert.False(feed.Enabled);
					Assert.Equal("False", grid.Rows[0].Cells[Feed.ColumnName_Enabled].Value);
					// A fresh load from disk shows the switch was saved at once.
					Assert.False(Assert.Single(NewFeeds(new RecordingOutput()).ToArray()).Enabled);

					// Remove, answered Yes, leaves nothing of the feed in the cache folder.
					AnswerMessageBox(DialogResult.Yes);
					InputTypesTests.Handler(form, "buttonRemove_Click", EventArgs.Empty);
					Assert.Empty(feeds.ToArray());
					// No cache file whose name starts with the feed ID remains.
					Assert.Empty(Directory.GetFiles(_dir, feed.FeedID + "*"));
				}
			}
		}

		/// <summary>
		/// Gives the answer to the next message box, once it shows.
		/// </summary>
		private static void AnswerMessageBox(DialogResult answer)
		{
			// A WinForms Timer ticks on the creating thread and only while messages are pumped,
			// which the modal dialog's own loop does.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					// Only a modal Form listed in Application.OpenForms is answered; setting its
					// DialogResult closes it, and disposing the timer first keeps it from
					// answering twice.
					if (open.Modal)
					{
						timer.Dispose();
						open.DialogResult = answer;
						break;
					}
				}
			};
			timer.Start();
		}

		[Fact]
		public void FeedListSurvivesSaveAndLoad()
		{
			// The three true flags are DownloadPageHTML, DownloadPodcasts and ShouldTranslate, all
			// checked after the reload.
			RssFeed feed = new RssFeed("id-1", "http://127.0.0.1/feed.xml", "Title", "Feeds\\T", false, 300, new Authentication(EAuthenticationMode.Custom, "u", "p"), true, true, true);
			feed.LastRefresh = new DateTime(2005, 1, 10, 8, 0, 0);
			NewFeeds(new RecordingOutput(), feed).Save();

			RssFeed loaded = (RssFeed)Assert.Single(NewFeeds(new RecordingOutput()).ToArray());
			Assert.Equal("id-1", loaded.FeedID);
			Assert.Equal("http://127.0.0.1/feed.xml", loaded.Link);
			Assert.Equal("Title", loaded.Title);
			Assert.Equal("Feeds\\T", loaded.DestinationFolder);
			Assert.False(loaded.Enabled);
			Assert.Equal(300, loaded.RefreshInterval);
			// The custom password comes back readable through PlainTextPassword.
			Assert.Equal("p", loaded.Authentication.PlainTextPassword);
			Assert.True(loaded.DownloadPageHTML && loaded.DownloadPodcasts && loaded.ShouldTranslate);
			// LastRefresh must come back equal to the exact moment set above.
			Assert.Equal(feed.LastRefresh, loaded.LastRefresh);
		}
	}
}
