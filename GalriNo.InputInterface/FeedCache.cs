/*
 * Tracks which feed items have been seen, by uuid, each with the time it was last built. Add
 * ignores a uuid that is already present and Update only refreshes the time of an existing one;
 * both search the list one entry at a time. The cache goes to and from XML either through
 * SerializeHelper or through ToXml and FromXml. Save first removes entries older than the history
 * limit. Load returns an empty cache when SerializeHelper gives back nothing.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using GalriNo.Helpers;

namespace GalriNo.InputInterface
{
	/// <summary>
	/// Summary description for Cache.
	/// </summary>
	[XmlInclude(typeof(FeedCacheItem))]
	[XmlRoot("feed-cache")]
	public class FeedCache : IXmlSerialize
	{
		/// <summary>
		/// Entries are removed when their age in whole days exceeds this, so at 31 days or more.
		/// </summary>
		[XmlIgnore]
		private const int _cacheDaysSavedHistory = 30;
		[XmlElement("item")]
		public ArrayList m_items;

		public FeedCache()
		{
			m_items = new ArrayList();
		}

		public bool Exists(string uuid)
		{
			foreach (FeedCacheItem item in m_items)
			{
				if (item.UUID == uuid)
				{
					return true;
				}
			}
			return false;
		}

		public bool Update(string uuid)
		{
			foreach (FeedCacheItem item in m_items)
			{
				if (item.UUID == uuid)
				{
					item.UpdateLastBuildTime();
					return true;
				}
			}
			return false;
		}

		public bool Add(string uuid)
		{
			if (!Exists(uuid))
			{
				m_items.Add(new FeedCacheItem(uuid));
				return true;
			}
			return false;
		}

		public XmlDocument ToXml()
		{
			XmlDocument doc = XmlHelper.CreateXmlDocument();
			XmlNode root = XmlHelper.CreateRootElement(doc, "feed-cache");
			doc.AppendChild(root);
			foreach (FeedCacheItem item in m_items)
			{
				root.AppendChild(item.ToXml(doc));
			}
			return doc;
		}

		/// <summary>
		/// Discards the current entries and rebuilds the list from every /feed-cache/item node.
		/// </summary>
		public void FromXml(XmlDocument doc)
		{
			m_items = new ArrayList();
			XmlNodeList list = doc.SelectNodes("/feed-cache/item");
			foreach (XmlNode node in list)
			{
				m_items.Add(FeedCacheItem.FromXml(node));
			}
		}

		/// <summary>
		/// An entry 31 days and 2 hours old has Days = 31 and is removed; one 30 days and 23 hours
		/// old has Days = 30 and stays. The i-- after RemoveAt keeps the following entry from being
		/// skipped, and entries dated in the future are never removed.
		/// </summary>
		private void RemoveObsoleteItems()
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				FeedCacheItem item = (FeedCacheItem)m_items[i];
				if (item.m_dLastBuildTime >= DateTime.Now)
				{
					//strange, next time building has been already made
					continue;
				}
				TimeSpan diff = new TimeSpan(DateTime.Now.Ticks - item.m_dLastBuildTime.Ticks);
				if (diff.Days > _cacheDaysSavedHistory)
				{
					m_items.RemoveAt(i);
					i--;
				}
			}
		}

		public static FeedCache Load(String cacheFileName)
		{
			FeedCache cache = (FeedCache)(SerializeHelper.Load(cacheFileName, new FeedCache()));
			if (cache == null)
			{
				cache = new FeedCache();
			}
			return cache;
		}

		/// <summary>
		/// Pruning before storing keeps the saved file free of entries past the history limit.
		/// </summary>
		public void Save(String cacheDirectory, String cacheFileName, String backupFileName)
		{
			RemoveObsoleteItems();
			SerializeHelper.Store(cacheFileName, this);
		}
	}
}
