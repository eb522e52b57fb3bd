/*
 * Runs the add-in end to end against the Outlook stub. The test writes settings and a two-feed
 * list under a temporary config home, loads the add-in by type name and starts it. A second thread
 * then waits for the three toolbar buttons, clicks Refresh feeds, and checks that the RSS post,
 * its picture and the calendar appointments arrive as files in the store. The worker always closes
 * the explorer window, even after a failed check, whose exception is carried back in failure and
 * asserted only after shutdown.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Extensibility;
using GalriNo.Engine;
using GalriNo.Helpers;
using GalriNo.InputTypes.Rss;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace GalriNo.Tests
{
	public class AddInTests
	{
		/// <summary>
		/// Reads a private instance field by reflection; a wrong name makes GetField return null,
		/// which then throws NullReferenceException.
		/// </summary>
		private static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// Polls up to 150 times at 100 ms (about 15 s), tolerating a directory that does not exist
		/// yet, and throws TimeoutException if fewer than count matching files appear.
		/// </summary>
		private static string[] WaitForFiles(string directory, string pattern, int count)
		{
			for (int i = 0; i < 150; i++)
			{
				if (Directory.Exists(directory) && Directory.GetFiles(directory, pattern).Length >= count)
				{
					return Directory.GetFiles(directory, pattern);
				}
				Thread.Sleep(100);
			}
			throw new TimeoutException("No " + pattern + " in " + directory);
		}

		[Fact]
		public void AddInFilesRefreshedItemsInTheStore()
		{
			using (TestServer server = new TestServer())
			{
				string dir = TestPaths.NewDirectory();
				// On Unix runtimes ApplicationData follows XDG_CONFIG_HOME; the StartsWith check
				// stops the test if the data path did not move under the temporary directory.
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
				string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalriNo");
				Assert.StartsWith(dir, dataPath);

				// The saved settings and feed list the add-in starts from.
				AppConfiguration appConfig = AppConfiguration.Load(Path.Combine(dataPath, "Settings.xml"));
				// A first-refresh delay of 3600 leaves the click on Refresh feeds as the fetch the
				// assertions wait for.
				appConfig.TimeBeforeFirstRefresh = 3600;
				appConfig.Proxy = new Proxy(EProxyMode.None);
				appConfig.Save();
				server.Add("pic.png", new byte[] { 7, 8, 9 });
				// The description holds an escaped img tag pointing at pic.png; the test later
				// expects cid:pic.png in the post and the bytes 7, 8, 9 saved beside it.
				string news = server.Add("feed.xml", FeedDocuments.Rss("News", "<item><title>Pictured</title><link>" + server.BaseUrl + "1</link><description>&lt;img src=\"" + server.BaseUrl + "pic.png\"&gt;</description></item>"));
				Feeds feeds = Feeds.Load(Path.Combine(dataPath, "Feeds.xml"), appConfig, null);
				feeds.Add(new RssFeed("news", news, "News", "Store\\News", true, 0, new Authentication(), false, false, false));
				feeds.Add(new RssFeed("events", server.Add("cal.ics", FeedDocuments.Calendar), "Events", "Store\\Events", true, 0, new Authentication(), false, false, false));
				feeds.Save();

				string store = Path.Combine(dir, "Store");
				Outlook.Application application = new Outlook.Application(store);
				Outlook.Explorer explorer = new Outlook.Explorer(application);
				// With throwOnError set to true, a missing type or assembly fails here instead of
				// yielding null.
				IDTExtensibility2 addIn = (IDTExtensibility2)Activator.CreateInstance(Type.GetType("GalriNo.Connect, GalriNo", true));
				Array custom = new object[0];
				addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
				addIn.OnStartupComplete(ref custom);

				Exception failure = null;
				Thread user = new Thread(delegate()
				{
					try
					{
						Form window = (Form)Field(explorer, "_window");
						Button[] buttons = null;
						// Checks up to 100 times at 100 ms for at least three buttons, reading the
						// controls on the window's own thread through Invoke.
						for (int i = 0; i < 100 && (buttons == null || buttons.Length < 3); i++)
						{
							Thread.Sleep(100);
							window.Invoke((MethodInvoker)delegate { buttons = window.Controls.OfType<FlowLayoutPanel>().SelectMany(panel => panel.Controls.OfType<Button>()).ToArray(); });
						}
						Assert.Equal(new[] { "Refresh feeds", "Edit feeds", "Options" }, buttons.Select(button => button.Text).ToArray());
						// The click must also run on the window's thread, so it goes through
						// Invoke.
						window.Invoke((MethodInvoker)delegate { buttons[0].PerformClick(); });

						string post = File.ReadAllText(WaitForFiles(Path.Combine(store, "News"), "*.item", 1)[0]);
						Assert.Contains("Subject: Pictured", post);
						Assert.Contains("cid:pic.png", post);
						Assert.Equal(new byte[] { 7, 8, 9 }, File.ReadAllBytes(WaitForFiles(Path.Combine(store, "News"), "* - pic.png", 1)[0]));
						string[] appointments = WaitForFiles(Path.Combine(store, "Events"), "*.item", 2);
						// Of the two appointments, only the file whose name contains Meeting is
						// checked.
						string meeting = File.ReadAllText(appointments.Single(file => file.Contains("Meeting")));
						Assert.Contains("Kind: Appointment", meeting);
						// The stub formats Start with the sortable s pattern, so 8:00 on 10
						// January 2005 reads 2005-01-10T08:00:00.
						Assert.Contains("Start: 2005-01-10T08:00:00", meeting);
						Assert.Contains("End: 2005-01-10T09:30:00", meeting);
						Assert.Contains("Location: Room 1", meeting);
						// The stub writes the minutes only when ReminderSet is true, so this
						// proves the reminder was set to 15.
						Assert.Contains("Reminder: 15 minutes", meeting);
					}
					catch (Exception ex)
					{
						failure = ex;
					}
					// Runs outside the try so the window closes on success and on failure alike;
					// closing it ends the Display call on the test thread.
					Form explorerWindow = (Form)Field(explorer, "_window");
					explorerWindow.Invoke((MethodInvoker)explorerWindow.Close);
				});
				user.Start();
				// The worker drives the window while Display runs here; Join then waits for the
				// worker to finish.
				explorer.Display();
				user.Join();

				// Both objects are taken before shutdown so they can still be inspected after it.
				TimerThread timer = (TimerThread)Field(addIn, "_timerThread");
				WaitForUIThread waitForUIThread = (WaitForUIThread)Field(addIn, "_waitForUIThread");
				addIn.OnBeginShutdown(ref custom);
				addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
				// A toolbar poll still queued at shutdown finds nothing to do.
				waitForUIThread.OnTimer(null);
				// After disconnection the timer's thread must have ended.
				Assert.False(((Thread)Field(timer, "_thread")).IsAlive);
				// Checked last so that shutdown still runs when a UI assertion failed.
				Assert.Null(failure);
			}
		}
	}
}
