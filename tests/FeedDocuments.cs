/*
 * Builds the feed texts that the parser and refresh tests take in: an RSS 2.0 document assembled
 * from item strings, plus fixed Atom 1.0, Atom 0.3, RSS 1.0 RDF and iCalendar documents. Each
 * fixed document carries cases a parser has to handle, such as a self link listed before the
 * alternate link, escaped 0.3 content, and an alarm with its own DURATION.
 */
namespace GalriNo.Tests
{
	/// <summary>
	/// Feed documents in each format the parsers read.
	/// </summary>
	public static class FeedDocuments
	{
		public static string Rss(string title, string items)
		{
			// Title and items are joined in without escaping, so callers must pass text that is
			// already valid XML. The channel language is Hebrew, which the parser tests expect to
			// give a right-to-left body.
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>" + title + "</title><language>he</language>" + items + "</channel></rss>";
		}

		public static string RssItem(string title, string link, string enclosureUrl)
		{
			// A null enclosure URL leaves the enclosure element out, so the item has no podcast to
			// download.
			string enclosure = enclosureUrl == null ? "" : "<enclosure url=\"" + enclosureUrl + "\" type=\"audio/mpeg\" length=\"2048\"/>";
			// The link doubles as the guid, and the description is escaped markup that parses to a
			// bold element.
			return "<item><title>" + title + "</title><link>" + link + "</link><description>&lt;b&gt;" + title + " text&lt;/b&gt;</description><author>ann@example.org</author><pubDate>Mon, 10 Jan 2005 08:00:00 GMT</pubDate><guid>" + link + "</guid>" + enclosure + "</item>";
		}

		public const string Atom1 = "<feed xmlns=\"http://www.w3.org/2005/Atom\" xml:lang=\"en\"><title>Atom Title</title><entry><title>A1</title><link rel=\"self\" href=\"http://example.org/self\"/><link rel=\"alternate\" href=\"http://example.org/a1\"/><id>urn:a1</id><published>2005-01-10T08:00:00+00:00</published><author><name>Ann</name></author><content type=\"xhtml\"><div xmlns=\"http://www.w3.org/1999/xhtml\"><p>Hi</p></div></content></entry></feed>";

		public const string Atom03 = "<feed version=\"0.3\" xmlns=\"http://purl.org/atom/ns#\"><title>Old Title</title><entry><title>B1</title><link rel=\"alternate\" type=\"text/html\" href=\"http://example.org/b1\"/><id>urn:b1</id><issued>2005-01-10T08:00:00+00:00</issued><content type=\"text/html\" mode=\"escaped\">&lt;p&gt;Hi&lt;/p&gt;</content></entry></feed>";

		public const string Rdf = "<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\" xmlns=\"http://purl.org/rss/1.0/\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><channel rdf:about=\"http://example.org/\"><title>Rdf Title</title><dc:language>en-US</dc:language></channel><item rdf:about=\"http://example.org/r1\"><title>R1</title><link>http://example.org/r1</link><description>Text</description><dc:creator>Rae</dc:creator><dc:date>2005-01-10T08:00:00+00:00</dc:date></item></rdf:RDF>";

		public const string Calendar = "BEGIN:VCALENDAR\r\nX-WR-CALNAME:Cal\r\nBEGIN:VEVENT\r\nUID:ev1\r\nSUMMARY:Meeting\\, big\r\nDTSTART:20050110T080000\r\nDURATION:PT1H30M\r\nLOCATION:Room 1\\, Building B\r\nBEGIN:VALARM\r\nTRIGGER:-PT15M\r\nDURATION:P9D\r\nEND:VALARM\r\nEND:VEVENT\r\nBEGIN:VEVENT\r\nUID:ev2\r\nSUMMARY:Holiday\r\nDTSTART;VALUE=DATE:20050111\r\nDURATION:P1DT1H\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";
	}
}
