/*
 * Gathers cookies from HTTP responses and returns, for a URI, a CookieContainer with those whose
 * domain and path fit it. Cookies are kept in per-domain lists in the order they were added. Each
 * read or write first drops expired cookies and trims every list to 100. NetHelper makes a fresh
 * instance for each download.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

namespace GalriNo.Helpers
{
	/// <summary>
	/// Per-download cookie store keyed by domain with leading and trailing dots removed.
	/// </summary>
	public class WebCookiesHandler
	{
		private Dictionary<string, List<Cookie>> _cookiesByDomain;
		private ILog _log = LogManager.GetLogger("WebCookiesHandler");
		
		public WebCookiesHandler()
		{
			_cookiesByDomain = new Dictionary<string, List<Cookie>>();
		}
		
		public void RetrieveCookies(HttpWebResponse webResponse)
		{
			lock(this)
			{
				try
				{
					RemoveOldCookies();
					if(webResponse == null)
					{
						return;
					}
					if(webResponse.Cookies == null)
					{
						return;
					}
					foreach(Cookie cookie in webResponse.Cookies)
					{
						if(!cookie.Expired)
						{
							string domain = cookie.Domain;
							// ".b.com" and "b.com" share one key, which is the same trimmed form
							// GetCookies builds from a host.
							domain = domain.Trim(new char[] {'.'});
							List<Cookie> cookies;
							if(!_cookiesByDomain.TryGetValue(domain, out cookies))
							{
								cookies = new List<Cookie>();
								_cookiesByDomain.Add(domain,cookies);
							}
							// A cookie with the same name and path replaces the older one.
							for(int i = cookies.Count -1; i >= 0; i--)
							{
								if(cookies[i].Path == cookie.Path && cookies[i].Name == cookie.Name)
								{
									cookies.RemoveAt(i);
								}
							}
							// New cookies go to the end, which keeps index 0 as the oldest for the
							// cap in RemoveOldCookies.
							cookies.Add(cookie);
						}
					}
				}
				catch(Exception ex)
				{
					// Failures are logged, not thrown, and cookies stored before the failure stay.
					_log.Error("Failed to retrieve cookies from HttpWebResponse: " + ex.ToString());
				}
			}
		}
		
		public CookieContainer GetCookies(Uri uri)
		{
			lock(this)
			{
				CookieContainer cookieContainer = new CookieContainer();
				if(uri == null)
				{
					return cookieContainer;
				}
				try
				{
					RemoveOldCookies();
					List<Cookie> cookies = null;
					// Searches from the most specific domain upward and stops at the first with
					// cookies. For "a.b.com" it tries "a.b.com" then "b.com", never "com".
					string[] domainPieces = uri.Host.Split(new char[] {'.'});
					bool hasCookies = false;
					// A one-label host such as "localhost" gives no candidates, so no cookies are
					// returned.
					for(int i = 0; i < domainPieces.Length - 1; i++)
					{
						string domain = "";
						for(int j = i; j < domainPieces.Length; j++)
						{
							domain += "." + domainPieces[j];
						}
						domain = domain.Trim(new char[] {'.'});
						if(_cookiesByDomain.TryGetValue(domain, out cookies))
						{
							hasCookies = true;
							break;
						}
					}
					if(!hasCookies)
					{
						return cookieContainer;
					}
					// Only the first matching domain's list is used. Cookies held under a parent
					// domain are not merged in.
					foreach(Cookie cookie in cookies)
					{
						// Path match is a plain prefix test.
						if(uri.AbsolutePath.StartsWith(cookie.Path))
						{
							// If Add throws, the catch below logs it and the container is returned
							// with the cookies added so far.
							cookieContainer.Add(cookie);
						}
					}
				}
				catch(Exception ex)
				{
					_log.Error("Failed to get cookies for URI: " + uri.AbsoluteUri + " Exception: " + ex.ToString());
				}
				return cookieContainer;
			}
		}
		
		/// <summary>
		/// Unlike GetCookies, this does not stop at the first match: for "a.b.com" the lists for
		/// both "a.b.com" and "b.com" are removed.
		/// </summary>
		public void RemoveCookies(Uri uri)
		{
			List<Cookie> cookies = null;
			string[] domainPieces = uri.Host.Split(new char[] {'.'});
			for(int i = 0; i < domainPieces.Length - 1; i++)
			{
				string domain = "";
				for(int j = i; j < domainPieces.Length; j++)
				{
					domain += "." + domainPieces[j];
				}
				domain = domain.Trim(new char[] {'.'});
				if(_cookiesByDomain.TryGetValue(domain, out cookies))
				{
					_cookiesByDomain.Remove(domain);
				}
			}
		}
		
		private void RemoveOldCookies()
		{
			foreach(List<Cookie> cookies in _cookiesByDomain.Values)
			{
				for(int i = cookies.Count - 1; i >= 0; i--)
				{
					if(cookies[i].Expired)
					{
						cookies.RemoveAt(i);
					}
				}
				// Caps each domain at 100 cookies by dropping the oldest added.
				while(cookies.Count > 100)
				{
					cookies.RemoveAt(0);
				}
			}
		}
	}
}
