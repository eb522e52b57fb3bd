using System;
using System.IO;
using Extensibility;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
	/// <summary>
	/// Plays Outlook's part for the add-in: creates the stand-in application over a store
	/// directory (the first argument, or "Outlook Store" in the home folder), loads the add-in by
	/// its type name, shows the explorer until it is closed, then unloads the add-in.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			string store = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Outlook Store");
			Outlook.Application application = new Outlook.Application(Path.GetFullPath(store));
			Outlook.Explorer explorer = new Outlook.Explorer(application);

			IDTExtensibility2 addIn = (IDTExtensibility2)Activator.CreateInstance(Type.GetType("GalriNo.Connect, GalriNo", true));
			Array custom = new object[0];
			addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
			addIn.OnStartupComplete(ref custom);

			explorer.Display();

			addIn.OnBeginShutdown(ref custom);
			addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
		}
	}
}
