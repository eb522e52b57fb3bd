using System;
using System.Collections;
using System.Globalization;
using System.Xml;

using GalriNo.Helpers;
using GalriNo.InputInterface;

namespace GalriNo.InputTypes.Rss
{
	/// <summary>
	/// Base class for all parsers
	/// </summary>
	public abstract class NewsParser
	{
		protected static ILog log = new ILog("NewsParser");

		/// <summary>
		/// Get the items for given feed
		/// </summary>
		/// <returns></returns>
		public abstract ArrayList GetNewsItems(XmlDocument doc);

		/// <summary>
		/// Get the title of the feed
		/// </summary>
		/// <returns></returns>
		public abstract string GetTitle(XmlDocument doc);


		/// <summary>
		/// Create parser for document
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		static public NewsParser GetNewsParser(XmlDocument doc)
		{
            log.Debug("Entering GetNewsParser");
            // A document with no root element gives null here, and the switch below then throws a
            // NullReferenceException rather than the unsupported-type exception.
            XmlElement root = doc.DocumentElement;

            // Dispatch is on the root element's qualified name, prefix included, so an RDF feed
            // whose root uses a prefix other than "rdf" falls through to the exception.
            switch(root.Name)
            {
                case "rss":
                    return GetRssNewsParser(root);
                case "feed":
                    return GetAtomNewsParser(root);
                case "rdf:RDF":
                    return GetRdfNewsParser(root);
                default:
                    break;
            }

            throw new Exception("Unsupported feed type: " + root.Name);
		}

        protected static NewsParser GetAtomNewsParser(XmlNode node)
        {
            log.Debug("Parsing ATOM feed");

            // A feed root with no version attribute is read as Atom 1.0; only an explicit "0.3"
            // selects the older reader, and any other version value is rejected.
            XmlNode ver = XmlHelper.GetNamedAttribute(node, "version");
            if (ver == null)
            {
                return new Atom1Parser();
            }

            string version = ver.InnerText;
            switch (version)
            {
                case "0.3":
                    return new Atom03Parser();
                default:
                    // The message says RSS although this branch handles Atom versions.
                    throw new Exception("Unsupported RSS version: " + version);
            }
        }

        protected static NewsParser GetRdfNewsParser(XmlNode node)
        {
            log.Debug("Parsing RDF feed");
            return new RdfParser();
        }

        protected static NewsParser GetRssNewsParser(XmlNode node) 
        {
            log.Debug("Parsing as RSS feed");

            // Unlike Atom, an rss root must carry a version; a missing attribute is an error, not
            // a default.
            XmlNode ver = XmlHelper.GetNamedAttribute(node, "version");
            if (ver == null)
            {
                throw new Exception("Could not find 'version' property in the <rss> tag");
            }

            string version = ver.InnerText;
            // Every accepted version maps to the same reader. The match is exact text, so a value
            // such as " 2.0" or "2.0.0" is rejected.
            switch (version)
            {
                case "0.91":
                    return new Rss091Parser();
                case "0.92":
                    return new Rss091Parser();
                case "0.93":
                    return new Rss091Parser();
                case "0.94":
                    return new Rss091Parser();
                case "1.0":
                    return new Rss091Parser();
                case "2.00":
                    return new Rss091Parser();
                case "2.0":
                    return new Rss091Parser();
                case "2":
                    return new Rss091Parser();
                case "2.0.1":
                    return new Rss091Parser();
                default:
                    throw new Exception("Unsupported RSS version: " + version);
            }
        }

        /// <summary>
        /// Getting a string form a node
        /// </summary>
        /// <param name="node">parent</param>
        /// <param name="tag">child with childs</param>
        /// <returns></returns>
        protected static string GetChildXmlString(XmlNode node, string tag)
        {
            XmlNode n = XmlHelper.SelectSingleNode(node, tag);
            // A missing child yields null, while a present but empty child yields an empty string,
            // so callers can tell the two apart.
            if (n == null)
            {
                return null;
            }
            // InnerXml keeps child markup and entity escapes, for elements that hold nested
            // content.
            return n.InnerXml.Trim();
        }

        /// <summary>
        /// Getting a string form a node
        /// </summary>
        /// <param name="node">parent</param>
        /// <param name="tag">child without child nodes</param>
        /// <returns></returns>
        protected static string GetChildString(XmlNode node, string tag)
        {
            XmlNode n = XmlHelper.SelectSingleNode(node, tag);
            if (n == null)
            {
                return null;
            }
            // InnerText drops markup and joins the text of any descendants.
            return n.InnerText.Trim();
        }

        /// <summary>
        /// Getting the HTML a node carries: the markup of a child that holds elements, else its
        /// text, where escaped HTML arrives unescaped
        /// </summary>
        /// <param name="node">parent</param>
        /// <param name="tag">child with the HTML</param>
        /// <returns></returns>
        protected static string GetChildHtml(XmlNode node, string tag)
        {
            XmlNode n = XmlHelper.SelectSingleNode(node, tag);
            if (n == null)
            {
                return null;
            }
            foreach (XmlNode child in n.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    return n.InnerXml.Trim();
                }
            }
            return n.InnerText.Trim();
        }

        /// <summary>
        /// The href of an Atom entry's alternate link, the one with no rel or rel="alternate"
        /// </summary>
        protected static string GetAtomLink(XmlNode entry)
        {
            foreach (XmlNode link in XmlHelper.SelectNodes(entry, "link"))
            {
                XmlNode rel = XmlHelper.GetNamedAttribute(link, "rel");
                XmlNode href = XmlHelper.GetNamedAttribute(link, "href");
                if (href != null && (rel == null || rel.InnerText == "alternate"))
                {
                    return href.InnerText.Trim();
                }
            }
            return null;
        }

        /// <summary>
        /// Builds an item from the values a parser read. The date goes through DateHelper.Parse,
        /// and a language the feed names becomes the item's culture.
        /// </summary>
        protected static FeedItem BuildItem(string title, string link, string description, string author, string date, string guid, string language)
        {
            FeedItem item = new FeedItem(FeedItemType.PostItem);
            item.Title = title;
            item.Link = link;
            item.Description = description;
            item.Author = author;
            item.PublicationDate = DateHelper.Parse(date);
            if (guid != null && guid != "")
            {
                item.Guid = guid;
            }
            if (language != null && language.Trim() != "")
            {
                try
                {
                    item.Culture = new CultureInfo(language.Trim());
                }
                catch (ArgumentException)
                {
                    // An unknown language keeps the default culture.
                }
            }
            return item;
        }
	}
}
