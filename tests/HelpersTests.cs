/*
 * Checks the helper classes one at a time: date parsing, XML loading that repairs broken markup,
 * HTML entity translation, URL repair and resolution, reading a file link, the XML round trip of
 * proxy and authentication settings, and resource lookup. Each test calls the static helpers
 * directly and shares no state with the others.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using GalriNo.Helpers;
using Xunit;

namespace GalriNo.Tests
{
	public class HelpersTests
	{
		[Fact]
		public void DateHelperParsesFeedDateForms()
		{
			// EST is five hours behind UTC, so 08:00 EST must come out as 13:00 UTC. Likewise, the
			// +02:00 offset below gives 06:00.
			Assert.Equal(new DateTime(2005, 1, 10, 13, 0, 0), DateHelper.Parse("Mon, 10 Jan 2005 08:00:00 EST").ToUniversalTime());
			Assert.Equal(new DateTime(2005, 1, 10, 6, 0, 0), DateHelper.Parse("2005-01-10T08:00:00+02:00").ToUniversalTime());
			Assert.Equal(new DateTime(2005, 1, 10, 8, 0, 0), DateHelper.Parse("10 Jan 2005 08:00:00 GMT").ToUniversalTime());
			// Bad input gives the current time instead of throwing.
			Assert.True(Math.Abs((DateHelper.Parse("not a date") - DateTime.Now.ToUniversalTime()).TotalMinutes) < 1);
			Assert.True(Math.Abs((DateHelper.Parse(null) - DateTime.Now.ToUniversalTime()).TotalMinutes) < 1);
		}

		[Fact]
		public void Bytes2XmlRepairsBareAmpersand()
		{
			byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<rss>\n<title>Tom & Jerry</title>\n</rss>");
			// The text holds a bare ampersand, which XML does not allow, so it loads only if
			// Bytes2Xml repairs it. The title must still read as one ampersand.
			XmlDocument doc = XmlHelper.Bytes2Xml(data);
			Assert.Equal("Tom & Jerry", doc.SelectSingleNode("/rss/title").InnerText);

			// Undeclared UTF-8 text that needs repair keeps its accented letters.
			doc = XmlHelper.Bytes2Xml(Encoding.UTF8.GetBytes("<rss><title>Crème &eacute;</title></rss>"));
			// &eacute; is not an entity that XML defines, so this text needs repair. The expected
			// è shows that the bytes are still read as UTF-8.
			Assert.Equal("Crème é", doc.SelectSingleNode("/rss/title").InnerText);
		}

		[Fact]
		public void HtmlEntitiesTranslateBothWays()
		{
			Assert.Equal("&ouml;", StringHelper.TranslateLatinLettersToHtml("ö"));
			Assert.Equal("¨à", StringHelper.TranslateHtmlToLatinLetters("&uml;&agrave;"));
			Assert.Equal("&eacute;&amp;&lt;", StringHelper.TranslateSymbolsToHtml("é&<"));
		}

		[Fact]
		public void FixUrlAndRelativeLinks()
		{
			Assert.Equal("http://www.example.com/feed", NetHelper.FixUrl(" www.example.com/feed "));
			Assert.Equal("http://example.com/rss", NetHelper.FixUrl("feed://example.com/rss"));
			Assert.Equal("file:///tmp/a.xml", NetHelper.FixUrl("file:///tmp/a.xml"));
			Assert.Equal("", NetHelper.FixUrl(null));
			Assert.Equal("http://h/img/a.png", NetHelper.FixUrlRelativeToAbsolute("/img/a.png", "http://h/p/q.html"));
			// ../ climbs one level from the base's directory p/q/ to p/, ./ stays in p/, and an
			// already absolute link is kept as it is.
			Assert.Equal("http://h/p/img/a.png", NetHelper.FixUrlRelativeToAbsolute("../img/a.png", "http://h/p/q/r.html"));
			Assert.Equal("http://h/p/a.png", NetHelper.FixUrlRelativeToAbsolute("./a.png", "http://h/p/q.html"));
			Assert.Equal("https://other/a.png", NetHelper.FixUrlRelativeToAbsolute("https://other/a.png", "http://h/p/q.html"));
		}

		[Fact]
		public void DownloadDataReadsFileLink()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "file data");
			Assert.Equal("file data", Encoding.ASCII.GetString(NetHelper.DownloadData("file://" + file, false, null, null, "id")));
			File.Delete(file);
		}

		[Fact]
		public void ProxyAndAuthenticationSurviveXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlNode authNode = new Authentication(EAuthenticationMode.Custom, "domain\\user", "secret").ToXml(doc);
			// The stored Password child must differ from the plain password, yet FromXml must give
			// the password back through PlainTextPassword.
			Assert.NotEqual("secret", XmlHelper.GetChildString(authNode, "Password"));
			Authentication auth = Authentication.FromXml(authNode);
			Assert.Equal(EAuthenticationMode.Custom, auth.Mode);
			Assert.Equal("domain\\user", auth.Username);
			Assert.Equal("secret", auth.PlainTextPassword);

			Proxy proxy = Proxy.FromXml(new Proxy(EProxyMode.Custom, "127.0.0.1", 8080, true, null).ToXml(doc));
			Assert.Equal(EProxyMode.Custom, proxy.Mode);
			Assert.Equal("127.0.0.1", proxy.Address);
			Assert.Equal(8080, proxy.Port);
			Assert.True(proxy.BypassForLocalAddresses);
			Assert.Null(proxy.AutoConfigUrl);

			// A proxy or authentication set to follow the global settings uses the global ones.
			Authentication global = new Authentication(EAuthenticationMode.UseGlobalSetting);
			global.SetGlobalAuthntication(auth);
			// After SetGlobalAuthntication, an authentication in UseGlobalSetting mode answers
			// with the global credential's password. In the same way, the global proxy's port 3128
			// appears in the returned WebProxy address.
			Assert.Equal("secret", global.GetCredential("http://127.0.0.1/").GetCredential(new Uri("http://127.0.0.1/"), "Basic").Password);
			proxy = new Proxy(EProxyMode.UseGlobalSetting);
			proxy.SetGlobalProxy(new Proxy(EProxyMode.Custom, "127.0.0.1", 3128, false, null));
			Assert.Equal(new Uri("http://127.0.0.1:3128/"), ((System.Net.WebProxy)proxy.GetProxy(global, "http://127.0.0.1/")).Address);
		}

		[Fact]
		public void GetResourceStringByName()
		{
			Assert.Equal("Refresh interval must be 60..86400 seconds", string.Format(StringHelper.GetResourceString("SettingsForm_intervalNotOk"), 60, 86400));
			// An unknown name falls back to the string at index 0.
			Assert.Equal(StringHelper.GetResourceString(0), StringHelper.GetResourceString("NoSuchString"));
		}
	}
}
