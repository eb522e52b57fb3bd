using System;

namespace OEWrapper
{
	/// <summary>
	/// Connection to the Outlook Express folder store; dispose it when done.
	/// </summary>
	public class OEConnector : IDisposable
	{
		private OEAPI.OEStore _store;

		public OEConnector()
		{
			_store = new OEAPI.OEStore();
		}

		public OEFolder GetRootFolder()
		{
			return new OEFolder(_store.GetRootFolder());
		}

		public void Dispose()
		{
			if (_store != null)
			{
				_store.Dispose();
				_store = null;
			}
		}
	}
}
