// Stand-in for the add-in interface that Outlook (the host) calls on an add-in; no registry
// serves the real one. Only what the add-in implements.
using System;

namespace Extensibility
{
	public enum ext_ConnectMode
	{
		ext_cm_Startup = 1
	}

	public enum ext_DisconnectMode
	{
		ext_dm_HostShutdown = 0
	}

	/// <summary>
	/// What the host calls on an add-in, in the order: OnConnection, OnStartupComplete,
	/// OnBeginShutdown, OnDisconnection.
	/// </summary>
	public interface IDTExtensibility2
	{
		void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
		void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
		void OnAddInsUpdate(ref Array custom);
		void OnStartupComplete(ref Array custom);
		void OnBeginShutdown(ref Array custom);
	}
}
