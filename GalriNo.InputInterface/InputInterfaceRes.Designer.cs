namespace GalriNo.InputInterface
{
	[System.Diagnostics.DebuggerNonUserCode()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class InputInterfaceRes
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal InputInterfaceRes() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalriNo.InputInterface.InputInterfaceRes", typeof(InputInterfaceRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Enabled.
		/// </summary>
		internal static string Feed_Enabled {
			get {
				return ResourceManager.GetString("Feed_Enabled", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Folder.
		/// </summary>
		internal static string Feed_Folder {
			get {
				return ResourceManager.GetString("Feed_Folder", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ID.
		/// </summary>
		internal static string Feed_ID {
			get {
				return ResourceManager.GetString("Feed_ID", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Last Refresh.
		/// </summary>
		internal static string Feed_LastRefresh {
			get {
				return ResourceManager.GetString("Feed_LastRefresh", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Link.
		/// </summary>
		internal static string Feed_Link {
			get {
				return ResourceManager.GetString("Feed_Link", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Refresh Interval.
		/// </summary>
		internal static string Feed_RefreshInterval {
			get {
				return ResourceManager.GetString("Feed_RefreshInterval", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Title.
		/// </summary>
		internal static string Feed_Title {
			get {
				return ResourceManager.GetString("Feed_Title", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Read more....
		/// </summary>
		internal static string ReadMore {
			get {
				return ResourceManager.GetString("ReadMore", resourceCulture);
			}
		}
	}
}
