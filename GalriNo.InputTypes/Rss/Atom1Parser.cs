using System.Collections;
using System.Xml;

using GalriNo.Helpers;

namespace GalriNo.InputTypes.Rss
{
	/// <summary>
	/// Parser for Atom 1.0: the entries of the feed root
	/// </summary>
	public class Atom1Parser : NewsParser
	{
		public override string GetTitle(XmlDocument doc)
		{
			return GetChildString(doc.DocumentElement, "title");
		}

		public override ArrayList GetNewsItems(XmlDocument doc)
		{
			XmlNode lang = XmlHelper.GetNamedAttribute(doc.DocumentElement, "xml:lang");
			string language = (lang == null) ? null : lang.InnerText;

			ArrayList items = new ArrayList();
			foreach (XmlNode entry in XmlHelper.SelectNodes(doc.DocumentElement, "entry"))
			{
				string content = GetChildHtml(entry, "content");
				if (content == null)
				{
					content = GetChildHtml(entry, "summary");
				}
				items.Add(BuildItem(GetChildString(entry, "title"), GetAtomLink(entry), content, GetChildString(entry, "author/name"), GetEntryDate(entry), GetChildString(entry, "id"), language));
			}
			return items;
		}

		/// <summary>
		/// The entry's publication date, or its update date when it has none
		/// </summary>
		protected virtual string GetEntryDate(XmlNode entry)
		{
			string date = GetChildString(entry, "published");
			if (date == null)
			{
				date = GetChildString(entry, "updated");
			}
			return date;
		}
	}
}
