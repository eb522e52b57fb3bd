/*
 * Reads an RSS 1.0 document. The title comes from channel/title, and each item element directly
 * under the root becomes a feed item tagged with the channel's dc:language.
 */
using System.Collections;
using System.Xml;

using GalriNo.Helpers;

namespace GalriNo.InputTypes.Rss
{
	/// <summary>
	/// Parser for RDF (RSS 1.0): the channel and the items beside it under rdf:RDF
	/// </summary>
	public class RdfParser : NewsParser
	{
		public override string GetTitle(XmlDocument doc)
		{
			return GetChildString(doc.DocumentElement, "channel/title");
		}

		public override ArrayList GetNewsItems(XmlDocument doc)
		{
			string language = GetChildString(doc.DocumentElement, "channel/dc:language");

			ArrayList items = new ArrayList();
			// Items are selected from the root rather than from channel, because RDF places them
			// beside it; no guid is passed for them.
			foreach (XmlNode node in XmlHelper.SelectNodes(doc.DocumentElement, "item"))
			{
				items.Add(BuildItem(GetChildString(node, "title"), GetChildString(node, "link"), GetChildHtml(node, "description"), GetChildString(node, "dc:creator"), GetChildString(node, "dc:date"), null, language));
			}
			return items;
		}
	}
}
