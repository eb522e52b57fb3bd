// Stand-in for Outlook's Application. Its one store is a directory: a folder is a
// sub-directory, an item a file in it (see StoreItem).
namespace Microsoft.Office.Interop.Outlook
{
	public class Application
	{
		private NameSpace _session;
		private Explorer _explorer;

		/// <summary>
		/// An application over the store kept in storeDirectory; the store is named after it.
		/// </summary>
		public Application(string storeDirectory)
		{
			System.IO.Directory.CreateDirectory(storeDirectory);
			_session = new NameSpace(new MAPIFolder(null, storeDirectory));
		}

		public NameSpace Session
		{
			get { return _session; }
		}

		/// <summary>
		/// The explorer once its window is shown, else null.
		/// </summary>
		public Explorer ActiveExplorer()
		{
			Explorer explorer = _explorer;
			return (explorer != null && explorer.Shown) ? explorer : null;
		}

		internal void SetExplorer(Explorer explorer)
		{
			_explorer = explorer;
		}
	}
}
