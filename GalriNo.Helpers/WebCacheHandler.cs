/*
 * Keeps one shared table of WebCacheData per string key, which NetHelper fills by feed id. Reads
 * and writes both count calls and purge stale entries once the count passes 1000. Entries can also
 * be listed or removed by key.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web;

namespace GalriNo.Helpers
{
	/// <summary>
	/// Process-wide store of validators keyed by feed id. Every method locks the instance.
	/// </summary>
	public class WebCacheHandler
	{
		private Hashtable _feedsCache;
		private int _cacheCleanInterval;
		private static WebCacheHandler _instance = new WebCacheHandler();
		public static WebCacheHandler Instance{
			get
			{
				return _instance;
			}
		}

		private WebCacheHandler()
		{
			_feedsCache = new Hashtable();
			_cacheCleanInterval = 0;
		}
		public void RemoveCacheEntry(string link)
		{
			lock(this)
			{
				if(_feedsCache.Contains(link))
				{
					_feedsCache.Remove(link);
				}
			}
		}
		public string[] ListCacheEntries()
		{
			lock(this)
			{
				ArrayList arr = new ArrayList();
				foreach(string link in _feedsCache.Keys)
				{
					arr.Add(link);
				}
				// Returns a copy of the keys, which callers can walk without holding the lock.
				return (string[])arr.ToArray(typeof(string));
			}
		}
		public WebCacheData GetFeedWebCache(string link)
		{
			lock(this)
			{
				// Every 1000 reads or writes, entries older than two days are purged.
				_cacheCleanInterval++;
				// The count first exceeds 1000 on the 1001st Get or Set since the last purge, and
				// CleanCache sets it back to 0.
				if(_cacheCleanInterval > 1000)
				{
					CleanCache();
				}
				if(!_feedsCache.Contains(link))
				{
					return null;
				}
				return (WebCacheData)_feedsCache[link];
			}
		}
		public void SetFeedWebCache(string link, WebCacheData feedWebCacheData)
		{
			lock(this)
			{
				_cacheCleanInterval++;
				if(_cacheCleanInterval > 1000)
				{
					CleanCache();
				}
				if(_feedsCache.Contains(link))
				{
					// Setting a key again replaces its entry, because Hashtable.Add would throw on
					// a duplicate key.
					_feedsCache[link] = feedWebCacheData;
				}
				else
				{
					_feedsCache.Add(link, feedWebCacheData);
				}
			}
		}
		private void CleanCache()
		{
			// Monitor locks are re-entrant, so calls from Get and Set, which already hold the
			// lock, do not block.
			lock(this)
			{
				StringCollection linksToRemove = new StringCollection();
				_cacheCleanInterval = 0;
				// Removals are collected first because a Hashtable cannot change while it is being
				// enumerated.
				foreach(string link in _feedsCache.Keys)
				{
					WebCacheData feedWebCacheData = (WebCacheData)_feedsCache[link];
					// Age counts from when the WebCacheData was built. An entry built at noon is
					// purged by the first clean after noon two days later.
					if(feedWebCacheData.CacheDate.AddDays(2) < DateTime.Now)
					{
						linksToRemove.Add(link);
					}
				}
				foreach(string link in linksToRemove)
				{
					_feedsCache.Remove(link);
				}
			}
		}
	}
}
