// Stand-in for Outlook's MAPIFolder: a directory of the store.
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
	public class MAPIFolder
	{
		private MAPIFolder _parent;
		private string _directory;

		internal MAPIFolder(MAPIFolder parent, string directory)
		{
			_parent = parent;
			_directory = directory;
		}

		internal string Directory
		{
			get { return _directory; }
		}

		public string Name
		{
			get { return Path.GetFileName(_directory.TrimEnd(Path.DirectorySeparatorChar)); }
		}

		/// <summary>
		/// The folder's path from its store, as "\\Store\Folder\Subfolder".
		/// </summary>
		public string FolderPath
		{
			get { return (_parent == null ? "\\" : _parent.FolderPath) + "\\" + Name; }
		}

		public Folders Folders
		{
			get { return new Folders(this); }
		}

		public Items Items
		{
			get { return new Items(this); }
		}
	}
}
