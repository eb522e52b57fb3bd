/*
 * Reads RSS 0.91 to 2.0 documents, turning each item under rss/channel into a feed item and
 * copying the channel's language onto every one. Where two elements can carry the same field, one
 * is preferred and the other is read only when the first is absent. An enclosure with a url
 * becomes an Enclosure stored under the "enclosure" key of the item's extra properties.
 */
using System;
using System.Collections;
using System.Xml;

using GalriNo.Helpers;
using GalriNo.InputInterface;

namespace GalriNo.InputTypes.Rss
{
	/// <summary>
	/// Parser for RSS 0.91 to 2.0: the items of rss/channel
	/// </summary>
	public class Rss091Parser : NewsParser
	{
		public override string GetTitle(XmlDocument doc)
		{
			return GetChildString(doc.DocumentElement, "channel/title");
		}

		public override ArrayList GetNewsItems(XmlDocument doc)
		{
			XmlNode channel = XmlHelper.SelectSingleNode(doc.DocumentElement, "channel");
			if (channel == null)
			{
				throw new Exception("Could not find <channel> in the <rss> tag");
			}
			string language = GetChildString(channel, "language");

			ArrayList items = new ArrayList();
			foreach (XmlNode node in XmlHelper.SelectNodes(channel, "item"))
			{
				// Full content in content:encoded wins; description is read only when that element
				// is missing.
				string description = GetChildHtml(node, "content:encoded");
				if (description == null)
				{
					description = GetChildHtml(node, "description");
				}
				string author = GetChildString(node, "author");
				if (author == null)
				{
					author = GetChildString(node, "dc:creator");
				}
				string date = GetChildString(node, "pubDate");
				if (date == null)
				{
					date = GetChildString(node, "dc:date");
				}
				FeedItem item = BuildItem(GetChildString(node, "title"), GetChildString(node, "link"), description, author, date, GetChildString(node, "guid"), language);

				XmlNode enclosureNode = XmlHelper.SelectSingleNode(node, "enclosure");
				XmlNode url = XmlHelper.GetNamedAttribute(enclosureNode, "url");
				if (url != null)
				{
					Enclosure enclosure = new Enclosure();
					enclosure.Url = url.InnerText;
					XmlNode type = XmlHelper.GetNamedAttribute(enclosureNode, "type");
					if (type != null)
					{
						enclosure.Type = type.InnerText;
					}
					XmlNode length = XmlHelper.GetNamedAttribute(enclosureNode, "length");
					if (length != null)
					{
						// A length that isn't a whole number leaves Length at 0, because TryParse
						// writes 0 on failure; "12ab" gives 0.
						int.TryParse(length.InnerText, out enclosure.Length);
					}
					item.ExtraProperties["enclosure"] = enclosure;
				}
				items.Add(item);
			}
			return items;
		}
	}
}
