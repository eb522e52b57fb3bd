/*
 * Holds one HTTP proxy setting and turns it into an IWebProxy for a request, attaching credentials
 * from an Authentication object. GetProxy dispatches on Mode to one of five sources: no proxy, the
 * global Proxy set by SetGlobalProxy, the system default proxy, a fixed host and port, or
 * WinHTTP's auto-proxy call. The auto-proxy call resolves a proxy for the target URL from a script
 * URL or by auto-detection. All instances share one lazily opened WinHTTP session handle through a
 * static WinHttpSession, and settings round-trip through ToXml and FromXml.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;

namespace GalriNo.Helpers
{
    /// <summary>
    /// Реализация работы с прокси для HTTP.
    /// </summary>
    public class Proxy : System.ICloneable
    {
		/// <summary>
		/// Глобальные настройки прокси, используются при 
		/// режиме использования глобальных настроек прокси.
		/// </summary>
		private Proxy _globalProxy = null;

        /// <summary>
        /// Режим использования прокси.
        /// </summary>
        private EProxyMode _proxyMode;
        /// <summary>
        /// Хост прокси-сервера.
        /// </summary>
        private string _proxyAddress;
        /// <summary>
        /// Порт прокси-сервера.
        /// </summary>
        private int _proxyPort;

        private bool _proxyBypassForLocalAddresses;
        /// <summary>
        /// Script URL for AutoConfigURL mode; null or empty makes GetProxyByScript auto-detect
        /// instead.
        /// </summary>
        private string _proxyAutoConfigUrl;

        /// <summary>
        /// Режим использования прокси.
        /// </summary>
        public EProxyMode Mode
        {
            get { return _proxyMode; }
            set { _proxyMode = value; }
        }

        /// <summary>
        /// Хост прокси-сервера.
        /// </summary>
        public string Address
        {
            get { return _proxyAddress; }
            set { _proxyAddress = value; }
        }

        /// <summary>
        /// Порт прокси-сервера.
        /// </summary>
        public int Port
        {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }

        public bool BypassForLocalAddresses
        {
            get { return _proxyBypassForLocalAddresses; }
            set { _proxyBypassForLocalAddresses = value; }
        }

        public string AutoConfigUrl
        {
            get { return _proxyAutoConfigUrl; }
            set { _proxyAutoConfigUrl = value; }
        }

        /// <summary>
        /// Получает прокси-объект на основе xml.
        /// </summary>
        /// <param name="node">Xml, описывающий прокси-объект.</param>
        /// <returns>Прокси-объект или null, если узел не указан.</returns>
        public static Proxy FromXml(System.Xml.XmlNode node)
        {
            if (node == null)
                return null;

            Proxy proxy = new Proxy();
            // Enum.Parse takes a member name or a number and throws when the text matches neither.
            proxy.Mode = (EProxyMode)Enum.Parse(typeof(EProxyMode), XmlHelper.GetChildString(node, "Mode")); ;
            proxy.Address = XmlHelper.GetChildString(node, "Address");

            // Port and BypassForLocalAddresses are parsed only when GetChildString returns
            // non-null, otherwise they keep the constructor defaults 0 and false; a present but
            // malformed value makes Int32.Parse or Boolean.Parse throw.
            if (XmlHelper.GetChildString(node, "Port") != null)
                proxy.Port = Int32.Parse(XmlHelper.GetChildString(node, "Port"));
            if (XmlHelper.GetChildString(node, "BypassForLocalAddresses") != null)
                proxy.BypassForLocalAddresses = Boolean.Parse(XmlHelper.GetChildString(node, "BypassForLocalAddresses"));
            proxy.AutoConfigUrl = XmlHelper.GetChildString(node, "AutoConfigUrl");

            return proxy;
        }

        /// <summary>
        /// Сохраняет прокси-объект в xml.
        /// </summary>
        /// <param name="parentXml">Xml, куда необходимо сохранить информацию об объекте.</param>
        /// <returns>Xml-узел с информацией об объекте.</returns>
        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument parentXml)
        {
            System.Xml.XmlNode result = parentXml.CreateElement("Proxy");
            result.AppendChild(XmlHelper.CreateXmlElement(parentXml, "Mode", this.Mode));
            if (this.Address != null)
                result.AppendChild(XmlHelper.CreateXmlElement(parentXml, "Address", this.Address));
            // Port and BypassForLocalAddresses are value types and are always written, while
            // Address and AutoConfigUrl are skipped when null.
            result.AppendChild(XmlHelper.CreateXmlElement(parentXml, "Port", this.Port));
            result.AppendChild(XmlHelper.CreateXmlElement(parentXml, "BypassForLocalAddresses", this.BypassForLocalAddresses));
            if (this.AutoConfigUrl != null)
                result.AppendChild(XmlHelper.CreateXmlElement(parentXml, "AutoConfigUrl", this.AutoConfigUrl));

            return result;
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <remarks>Создает Proxy объект с параметрами по умолчанию.
        /// Аналогичен <see cref="Proxy(EProxyMode)">New Proxy(EProxyMode.None)</see></remarks>
        public Proxy() :
            this(EProxyMode.None)
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="mode">Режим использования Proxy.</param>
        /// <remarks>Аналогичен <see cref="Proxy(EProxyMode, string, int, bool, string)">New Proxy(mode, null, 0, False, null)</see></remarks>
        public Proxy(EProxyMode mode) :
            this(mode, null, 0, false, null)            
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="mode">Режим использования Proxy.</param>
        /// <param name="address">Адрес подключения Proxy в виде хоста или IP-адреса.</param>
        /// <param name="port">Порт подключения Proxy.</param>
        public Proxy(EProxyMode mode, string address, int port, bool bypassForLocalAddresses, string autoConfigUrl)
        {
            // Assigns the fields directly, without any checks.
            _proxyMode = mode;
            _proxyAddress = address;
            _proxyPort = port;
            _proxyBypassForLocalAddresses = bypassForLocalAddresses;
            _proxyAutoConfigUrl = autoConfigUrl;
        }

        /// <summary>
        /// Возвращает объект IWebProxy для создания подключений.
        /// </summary>
        /// <returns>Объект IWebProxy с настроенными параметрами прокси.</returns>
        /// <remarks>Если прокси использовать не нужно, то возвращается null.</remarks>
        public System.Net.IWebProxy GetProxy(Authentication authentication, string targetUrl)
        {
            switch (Mode)
            {
                case EProxyMode.None:
                    return null;
                case EProxyMode.UseGlobalSetting:
                    // Uses the global settings with this call's authentication and target URL;
                    // when no global Proxy is set, no proxy is used.
                    return _globalProxy == null ? null : _globalProxy.GetProxy(authentication, targetUrl);
                case EProxyMode.Default:
                    // WebRequest.DefaultWebProxy is process-wide, so the credentials assigned
                    // below apply to every request that uses the default proxy.
                    System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;
                    if (proxy == null)
                        return null;

                    string uri = "http://127.0.0.1";
                    WebProxy ieProxy = proxy as System.Net.WebProxy;
                    if (ieProxy != null)
                    {
                        if (ieProxy.Address != null)
                            uri = ieProxy.Address.ToString();
                    }
                    // authentication must be non-null in this branch and in Custom; passing the
                    // proxy URI lets a Custom Authentication key its CredentialCache to the proxy
                    // address.
                    proxy.Credentials = authentication.GetCredential(uri);
                    return proxy;

                case EProxyMode.Custom:
                    WebProxy prox = new WebProxy(this.Address, this.Port);
                    string myUri = "http://127.0.0.1";
                    if (prox.Address != null)
                        myUri = prox.Address.ToString();
                    prox.Credentials = authentication.GetCredential(myUri);
                    return prox;
                case EProxyMode.AutoConfigURL:
                    // The authentication argument is not applied here; the result is the resolved
                    // proxy, or null for a direct connection.
                    return GetProxyByScript(targetUrl, this.AutoConfigUrl);
                default:
                    // Reached only for values outside the five declared modes.
                    throw new Exception("Unhandled proxy mode");
            }
        }

        public void SetGlobalProxy(Proxy globalProxy)
        {
            // Stored by reference, and Clone copies the reference, so clones follow later changes
            // to the global object.
            _globalProxy = globalProxy;
        }

		#region WinHttp

		/// <summary>
		/// One session serves all Proxy instances; its handle is opened on the first
		/// GetProxyByScript call and closed by Dispose or the finalizer.
		/// </summary>
		private static WinHttpSession _winHttpSession = new WinHttpSession();

		// Flags for WinHttpGetProxyForUrl, specifies what to do first (Autodetect or Auto-proxy configuration URL)
		private const int WINHTTP_AUTOPROXY_AUTO_DETECT = 0x00000001;
		private const int WINHTTP_AUTOPROXY_CONFIG_URL = 0x00000002;

		// Flags for auto detection, which subprotocol to auto detect (DHCP or DNS)
		private const int WINHTTP_AUTO_DETECT_TYPE_DHCP = 0x00000001;
		private const int WINHTTP_AUTO_DETECT_TYPE_DNS_A = 0x00000002;

		/// <summary>
		/// The sequential Unicode layout mirrors the native struct field by field, so field order
		/// must not change; the bool marshals as a 4-byte BOOL.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct WINHTTP_AUTOPROXY_OPTIONS
		{
			[MarshalAs(UnmanagedType.U4)]
			public int dwFlags;
			[MarshalAs(UnmanagedType.U4)]
			public int dwAutoDetectFlags;
			public string lpszAutoConfigUrl;
			public System.IntPtr lpvReserved;
			[MarshalAs(UnmanagedType.U4)]
			public int dwReserved;
			public bool fAutoLoginIfChallenged;
		}

		/// <summary>
		/// Receives strings allocated by WinHTTP, which GetProxyByScript copies and then frees.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct WINHTTP_PROXY_INFO
		{
			// This is one of WINHTTP_ACCESS_TYPE_NAMED_PROXY or 
			// WINHTTP_ACCESS_TYPE_NO_PROXY. Note that if this 
			// is WINHTTP_ACCESS_TYPE_NO_PROXY, both the 
			// strings below are NULL.
			[MarshalAs(UnmanagedType.U4)]
			public int dwAccessType;
			public System.IntPtr pwszProxy;
			public System.IntPtr pwszProxyBypass;
		};

		/// <summary>
		/// This API gets the proxy setting for a specified target URL.
		/// </summary>
		/// <param name="session">Session handle returned by a previous call.</param>
		/// <param name="url">UNICODE: Url to get proxy information about.</param>
		/// <param name="autoProxyOptions">caller to supply autoproxy options</param>
		/// <param name="proxyInfo">is filled in the settings being used.</param>
		/// <returns>true if function returns successfully, false if there is a problem</returns>
		[DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool WinHttpGetProxyForUrl(
			System.IntPtr session,
			string url,
			ref WINHTTP_AUTOPROXY_OPTIONS autoProxyOptions,
			ref WINHTTP_PROXY_INFO proxyInfo);


		class WinHttpSession : System.IDisposable
		{
			private IntPtr _session;

			[DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
			private static extern IntPtr WinHttpOpen(
				string userAgent,
				int accessType,
				IntPtr proxyName,
				IntPtr proxyBypass,
				int flags);

			[DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
			private static extern bool WinHttpCloseHandle(
				IntPtr handle);

			public IntPtr Session
			{
				get
				{
					// Opens lazily on first access; if WinHttpOpen fails, the handle stays zero
					// and the next access tries again.
					if (_session == IntPtr.Zero)
						OpenWinHttpSession();
					return _session;
				}
			}

			public WinHttpSession()
			{
				_session = IntPtr.Zero;
			}

			/// <summary>
			/// When the runtime finalizes the instance, this closes the handle if it is still open.
			/// </summary>
			~WinHttpSession()
			{
				Dispose();
			}

			void OpenWinHttpSession()
			{
				const int WINHTTP_ACCESS_TYPE_DEFAULT_PROXY = 0;

				// Access type 0 makes the session use the default proxy configuration, and flags 0
				// make it synchronous.
				_session = WinHttpOpen(
					"Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)",
					WINHTTP_ACCESS_TYPE_DEFAULT_PROXY,
					IntPtr.Zero, IntPtr.Zero, 0);
			}


			#region IDisposable Members

			public void Dispose()
			{
				// The guard makes repeated Dispose calls, including the one from the finalizer,
				// close the handle only once.
				if (_session != IntPtr.Zero)
				{
					WinHttpCloseHandle(_session);
					_session = IntPtr.Zero;
				}
			}

			#endregion
		}

		#endregion

		private static System.Net.IWebProxy GetProxyByScript(string targetUrl, string proxyScriptUrl)
        {
			#region WinHttp version

			int win32Error = 0;
			IntPtr hSession = _winHttpSession.Session;

			WINHTTP_AUTOPROXY_OPTIONS autoProxyOptions = new WINHTTP_AUTOPROXY_OPTIONS();
			WINHTTP_PROXY_INFO proxyInfo = new WINHTTP_PROXY_INFO();
			// The pointers start at zero so the checks below can tell whether WinHTTP filled them.
			proxyInfo.pwszProxy = proxyInfo.pwszProxyBypass = IntPtr.Zero;

			// A script URL is used when one is given; otherwise WinHTTP discovers one through DHCP
			// and DNS.
			if (proxyScriptUrl != null && proxyScriptUrl != "")
			{
				autoProxyOptions.dwFlags = WINHTTP_AUTOPROXY_CONFIG_URL;
				autoProxyOptions.lpszAutoConfigUrl = proxyScriptUrl;

				autoProxyOptions.dwAutoDetectFlags = 0x0;
			}
			else
			{
				autoProxyOptions.dwFlags = WINHTTP_AUTOPROXY_AUTO_DETECT;
				autoProxyOptions.dwAutoDetectFlags = WINHTTP_AUTO_DETECT_TYPE_DHCP | WINHTTP_AUTO_DETECT_TYPE_DNS_A;
			}

			// Lets WinHTTP send the logged-on user's credentials if fetching the script meets an
			// authentication challenge.
			autoProxyOptions.fAutoLoginIfChallenged = true;

			// The error code is read right away, before other calls can overwrite the last Win32
			// error, but it is thrown only after the returned strings are freed.
			if (!WinHttpGetProxyForUrl(hSession, targetUrl, ref autoProxyOptions, ref proxyInfo))
				win32Error = Marshal.GetLastWin32Error();


			string proxyString = "";
			if (proxyInfo.pwszProxy != IntPtr.Zero)
			{
				proxyString = Marshal.PtrToStringUni(proxyInfo.pwszProxy);
				Marshal.FreeHGlobal(proxyInfo.pwszProxy);

				// The result may list several proxies separated by ';'; only the first is used,
				// with any "PROXY " prefix removed. For example, "PROXY a:8080; PROXY b:8080"
				// gives "a:8080".
				string[] proxies = proxyString.Split(new char[] { ';' });
				proxyString = proxies[0].Replace("PROXY ", "").Trim();
			}
			if (proxyInfo.pwszProxyBypass != System.IntPtr.Zero)
				Marshal.FreeHGlobal(proxyInfo.pwszProxyBypass);

			if (win32Error != 0)
				throw new Exception("WinHttpGetProxyForUrl returned with error code " + win32Error);
			// An empty result means no proxy string was returned, so null tells the caller to
			// connect directly.
			if (proxyString != null && proxyString != "")
				return new System.Net.WebProxy(proxyString);
			else
				return null;

			#endregion
		}


		#region ICloneable Members

        /// <summary>
        /// Создает копию текущего объекта.
        /// </summary>
        /// <returns>Копию текущего объекта.</returns>
        public object Clone()
        {
            // Shallow copy; _globalProxy is shared with the original.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
