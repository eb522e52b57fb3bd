/*
 * Runs an HTTP server on the loopback address for the refresh tests. Pages are added by name and
 * served from a background thread until the server is disposed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GalriNo.Tests
{
	/// <summary>
	/// Serves fixed pages from 127.0.0.1. With LastModified set, it sends that header and answers
	/// 304 Not Modified to a request that carries If-Modified-Since; with ETag set, it sends that
	/// header and answers 304 to a request whose If-None-Match holds it.
	/// </summary>
	public class TestServer : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();
		private readonly Dictionary<string, byte[]> _pages = new Dictionary<string, byte[]>();

		public string LastModified;
		public string ETag;
		public int NotModifiedAnswers;
		public readonly string BaseUrl;

		public TestServer()
		{
			// Binding a TCP listener to port 0 lets the system pick a free port. The port is then
			// released and given to HttpListener.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			BaseUrl = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add(BaseUrl);
			_listener.Start();
			Thread thread = new Thread(Serve);
			// A background thread does not keep the test process alive.
			thread.IsBackground = true;
			thread.Start();
		}

		public string Add(string path, string text)
		{
			return Add(path, Encoding.UTF8.GetBytes(text));
		}

		public string Add(string path, byte[] data)
		{
			lock (_pages)
			{
				_pages[path] = data;
			}
			return BaseUrl + path;
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (Exception)
				{
					// GetContext throws once Dispose closes the listener, and that ends the loop.
					return;
				}
				byte[] data;
				lock (_pages)
				{
					// Pages are keyed without the leading slash, so /feed.xml finds feed.xml. An
					// unknown path leaves data null and gets a 404 answer.
					_pages.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out data);
				}
				if (data == null)
				{
					context.Response.StatusCode = 404;
				}
				else if ((LastModified != null && context.Request.Headers["If-Modified-Since"] != null) || (ETag != null && context.Request.Headers["If-None-Match"] == ETag))
				{
					// Counted so that tests can check a refresh was answered with 304.
					NotModifiedAnswers++;
					context.Response.StatusCode = 304;
				}
				else
				{
					if (LastModified != null)
					{
						context.Response.AddHeader("Last-Modified", LastModified);
					}
					if (ETag != null)
					{
						context.Response.AddHeader("ETag", ETag);
					}
					context.Response.OutputStream.Write(data, 0, data.Length);
				}
				// Close sends the response, with or without a body, before the next request is
				// taken.
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
