/*
 * Captures the ETag and Last-Modified validators of an HTTP response and replays them as
 * If-None-Match and If-Modified-Since on a later request. Instances only come from
 * FromWebResopnse, which returns null when the response carried neither header.
 */
using System;
using System.Net;

namespace GalriNo.Helpers
{
	public class WebCacheData
	{
		private static ILog _log = LogManager.GetLogger("WebCacheData");
		
		/// <summary>
		/// Local time at which this entry was built.
		/// </summary>
		private DateTime _cacheDate;
		public DateTime CacheDate{
			get
			{
				return _cacheDate;
			}
		}
		
        private String ETag;
		private bool _validLastModified;
		private DateTime LastModified;

		private WebCacheData()
		{
			_cacheDate = DateTime.Now;
			ETag = null;
			_validLastModified = false;
			LastModified = DateTime.MinValue;
		}

		public void AddHeaders(HttpWebRequest webRequest)
		{
			if(ETag != null)
			{
				webRequest.Headers["If-None-Match"] = ETag;
			}
			if(_validLastModified)
			{
				webRequest.IfModifiedSince = LastModified;
			}
		}

		public static WebCacheData FromWebResopnse(HttpWebResponse webRespose)
		{
			WebCacheData feedWebCache = new WebCacheData();
			bool validData = false;
			foreach(string key in webRespose.Headers.Keys)
			{
				// Header names are compared in upper case, so any casing of ETag or Last-Modified
				// matches.
				string header = key.ToUpper();
				switch (header)
				{
					case "ETAG":
					try
					{
						feedWebCache.ETag = webRespose.Headers[key];
						validData = true;
					}
					catch(Exception e)
					{
                        _log.Debug("Failed to update cache - exception: " + e.ToString());
					}
					break;
					case "LAST-MODIFIED":
					try
					{
						// The date comes from the response's parsed LastModified property, not the
						// raw header text.
						feedWebCache.LastModified = webRespose.LastModified;
						feedWebCache._validLastModified = true;
						validData = true;
					}
					catch(Exception e)
					{
                        _log.Debug("Failed to update cache - exception: " + e.ToString());
					}
					break;
				}
			}
			if(!validData)
			{
				return null;
			}
			return feedWebCache;
		}
	}
}
