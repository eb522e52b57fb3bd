/*
 * Stores one uuid with its last build time. The constructor that takes a uuid and
 * UpdateLastBuildTime both set the time to DateTime.Now. ToXml and FromXml write and read the uuid
 * and last-update child elements.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using GalriNo.Helpers;

namespace GalriNo.InputInterface
{
	/// <summary>
	/// Summary description for CacheItem
	/// </summary>
	public class FeedCacheItem
	{
		[XmlElement("uuid")]
		public string m_sUUID;

		[XmlElement("last-update")]
		public DateTime m_dLastBuildTime;

		[XmlIgnore]
		public string UUID
		{
			get
			{
				return m_sUUID;
			}
		}

		public XmlNode ToXml(XmlDocument parentDoc)
		{
			XmlNode item = parentDoc.CreateElement("item");
			// The xsi:type value names this class, which FeedCache lists with XmlInclude, so an
			// XmlSerializer reading the untyped ArrayList knows which type to create.
			XmlAttribute type = parentDoc.CreateAttribute("xsi", "type", "http://www.w3.org/2001/XMLSchema-instance");
			type.InnerText = "FeedCacheItem";
			item.Attributes.Append(type);
			item.AppendChild(XmlHelper.CreateXmlElement(parentDoc, "uuid", m_sUUID));
			item.AppendChild(XmlHelper.CreateXmlElement(parentDoc, "last-update", m_dLastBuildTime));
			return item;
		}

		public static FeedCacheItem FromXml(XmlNode node)
		{
			FeedCacheItem iCacheItem = new FeedCacheItem();
			iCacheItem.m_sUUID = XmlHelper.GetChildString(node, "uuid");
			// DateTime.Parse uses the current culture, and a value it cannot parse throws.
			iCacheItem.m_dLastBuildTime = DateTime.Parse(XmlHelper.GetChildString(node, "last-update"));
			return iCacheItem;
		}

		/// <summary>
		/// A parameterless constructor is needed by XmlSerializer and by FromXml.
		/// </summary>
		public FeedCacheItem()
		{
		}

		public FeedCacheItem(string uuid)
		{
			m_sUUID = uuid;
			m_dLastBuildTime = DateTime.Now;
		}

		public void UpdateLastBuildTime()
		{
			m_dLastBuildTime = DateTime.Now;
		}
	}
}
