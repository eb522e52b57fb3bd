// Stand-in for the Outlook Express folder store that these machines lack: its folders are
// directories under the store directory that OE_STORE_DIR names ("Local Folders" in the home
// folder by default).
using System;
using System.IO;

namespace OEAPI
{
	public class OEStore : IDisposable
	{
		private string _directory;

		public OEStore()
		{
			_directory = Environment.GetEnvironmentVariable("OE_STORE_DIR");
			if (_directory == null || _directory == "")
			{
				_directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Local Folders");
			}
			Directory.CreateDirectory(_directory);
		}

		/// <summary>
		/// The store's top folder.
		/// </summary>
		public OEStoreFolder GetRootFolder()
		{
			return new OEStoreFolder(null, Path.GetFullPath(_directory));
		}

		public void Dispose()
		{
		}
	}
}
