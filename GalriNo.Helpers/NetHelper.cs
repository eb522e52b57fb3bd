using System;
using System.Text;
using System.IO;
using System.Net;

namespace GalriNo.Helpers
{
	public class NetHelper
	{
		
		/// <summary>
		/// Keep-alive is off and gzip/deflate replies are accepted. DownloadDataWeb decompresses
		/// them itself.
		/// </summary>
		public static HttpWebRequest BuildWebRequest(string link, IWebProxy webProxt, ICredentials credentials)
		{
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(link);
			webRequest.Proxy = webProxt;
			webRequest.Credentials = credentials;
			webRequest.ProtocolVersion = HttpVersion.Version11;
			webRequest.Accept = "*/*";
			webRequest.KeepAlive = false;
			webRequest.UserAgent = "Mozilla/4.0 (compatible; GalriNo)";
			webRequest.AllowAutoRedirect = true;
			webRequest.MaximumAutomaticRedirections = 30;
			webRequest.Headers.Set("Accept-Encoding","gzip, deflate");
			return webRequest;
		}

		public static string FixUrl(string url)
		{
			if(url == null)
			{
				return "";
			}
			url = url.Trim();
			if(!url.ToLower().StartsWith("http://") && 
			   !url.ToLower().StartsWith("https://") &&
			   !url.ToLower().StartsWith("file://") 
				)
			{
				int index = url.IndexOf("://");
				if(index < 0)
				{
					url = "http://" + url;
				}
				else if(url.Length >= index + 3)
				{
					string sub = url.Substring(index + 3);
					url = "http://" + sub;
				}
			}
			return url;
		}

		/// <summary>
		/// Each leading "../" cuts the last segment from itemLink before the two links are joined.
		/// </summary>
		public static string FixUrlRelativeToAbsolute(string downloadLink, string itemLink)
		{
			if(downloadLink.StartsWith("/"))
			{
				Uri link = new Uri(new Uri(itemLink),downloadLink);
				downloadLink = link.AbsoluteUri;
			}
			else if(!downloadLink.ToUpper().StartsWith("HTTP://") && !downloadLink.ToUpper().StartsWith("HTTPS://"))
			{
				while(downloadLink.StartsWith("../") || downloadLink.StartsWith("./"))
				{
					if(downloadLink.StartsWith("./"))
					{
						downloadLink = downloadLink.Substring(2);
					}
					else if(downloadLink.StartsWith("../"))
					{
						downloadLink = downloadLink.Substring(3);
						int index = itemLink.LastIndexOf("/");
						// When itemLink has no '/' after position 0, it is left as is and only the
						// prefix is dropped.
						if(index > 0)
						{
							itemLink = itemLink.Substring(0,index);
						}
					}
				}
				Uri link = new Uri(new Uri(itemLink),downloadLink);
				downloadLink = link.AbsoluteUri;
			}
			return downloadLink;
		}

		public static byte[] DownloadData(string link, bool useCache, Authentication authentication, System.Net.IWebProxy webProxy, string feedID)
		{
			string responseUri = null;
			return DownloadData(link, useCache, authentication, webProxy, feedID,out responseUri);
		}
		public static byte[] DownloadData(string link, bool useCache, Authentication authentication, System.Net.IWebProxy webProxy, string feedID, out string responseUri)
		{
			if(link.ToUpper().StartsWith("FILE://"))
			{
				responseUri = null;
				return DownloadDataFile(link);
			}
			return DownloadDataWeb(link, useCache, authentication, webProxy, feedID, out responseUri);
		}
		private static byte[] DownloadDataFile(string fileName)
		{
			if(fileName.ToUpper().StartsWith("FILE://"))
			{
				fileName = fileName.Substring("FILE://".Length);
			}
			FileStream fs = null;
			byte[] data = null;
			try
			{
				// FileShare.Read lets other readers open the file at the same time, and the stream
				// is closed even when reading fails.
				fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				data = IOHelper.ReadStreamToEnd(fs);
			}
			finally
			{
				if(fs != null)
				{
					fs.Close();
				}
			}
			return data;
		}

		/// <summary>
		/// An Unauthorized reply that came from a different URI is retried there, with its cookies,
		/// up to 5 times in all. Any other error is thrown.
		/// </summary>
		private static byte[] DownloadDataWeb(string link, bool useCache, Authentication authentication, System.Net.IWebProxy webProxy, string feedID, out string responseUri)
		{
			byte[] webData;
			// Each Unauthorized reply from another URI uses up one. The fifth such reply is
			// thrown, so at most five requests go out.
			int retries = 5;
			
			WebCookiesHandler cookiesHandler = new WebCookiesHandler();
			
			HttpWebResponse webResponse = null;
			do
			{
				try
				{
					HttpWebRequest webRequest = null;
					// Credentials are looked up again on each pass, so after a hop they match the
					// new link.
					if(authentication != null)
					{
						webRequest = NetHelper.BuildWebRequest(link,webProxy,authentication.GetCredential(link));
					}
					else
					{
						webRequest = NetHelper.BuildWebRequest(link,webProxy,CredentialCache.DefaultCredentials);
					}

					if(useCache)
					{
						// Validators are keyed by feedID, not by link.
						WebCacheData feedWebCacheData = WebCacheHandler.Instance.GetFeedWebCache(feedID);
						if(feedWebCacheData != null)
						{
							feedWebCacheData.AddHeaders(webRequest);
						}
					}
					// Cookies are chosen for the current URI on every pass, which is how those
					// saved from the last Unauthorized reply reach the next request.
					webRequest.CookieContainer = cookiesHandler.GetCookies(webRequest.RequestUri);
					// Error statuses arrive as WebException. A 304 reply to the validators is not
					// Unauthorized, so the catch rethrows it.
					webResponse = (HttpWebResponse)webRequest.GetResponse();
				}
				catch(WebException ex)
				{
					webResponse = null;
                    // A missing response means the request failed before any reply came, for
                    // example on a DNS or connection error.
                    if(ex.Response == null)
					{
						throw ex;
					}
                    // Following the redirect target by hand lets cookies set on the way be sent
                    // with the next request.
                    if(ex.Response.ResponseUri.ToString() != link && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Unauthorized)
					{
						retries--;
						if(retries == 0)
						{
							throw ex;
						}
                        link = ex.Response.ResponseUri.ToString();
                        cookiesHandler.RetrieveCookies(ex.Response as HttpWebResponse);
                        ex.Response.Close();
					}
					else
					{
						throw ex;
					}
				}
			}while(webResponse == null);

			// This is the final URI after any automatic redirects.
			responseUri = webResponse.ResponseUri.AbsoluteUri;
			
			Stream stream = webResponse.GetResponseStream();
			try
			{
				webData = IOHelper.ReadStreamToEnd(stream);
			}
			finally
			{
				stream.Close();
				webResponse.Close();
			}
				
			if(useCache)
			{
				// Headers can still be read after Close, so the validators are saved once the body
				// has been read.
				WebCacheData feedWebCache = WebCacheData.FromWebResopnse(webResponse);
				if(feedWebCache != null)
				{
					WebCacheHandler.Instance.SetFeedWebCache(feedID, feedWebCache);
				}
			}
			
			// Decompression is done here because automatic decompression is not enabled on the
			// request.
			if(webResponse.Headers["Content-Encoding"] == "gzip")
			{
				// The header is compared exactly, so any other value, such as "x-gzip" or "GZIP",
				// returns the bytes as received.
				webData = IOHelper.DecompressGZip(webData);
			}
			else if(webResponse.Headers["Content-Encoding"] == "deflate")
			{
				webData = IOHelper.DecompressDeflate(webData);
			}
					
			return webData;
		}
	}
}
