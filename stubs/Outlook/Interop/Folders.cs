// Stand-in for Outlook's Folders: the sub-directories of a folder's directory.
using System.Collections;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
	public class Folders : IEnumerable
	{
		private MAPIFolder _parent;
		private MAPIFolder[] _stores;

		internal Folders(MAPIFolder parent)
		{
			_parent = parent;
		}

		internal Folders(MAPIFolder[] stores)
		{
			_stores = stores;
		}

		private MAPIFolder[] List()
		{
			if (_stores != null)
			{
				return _stores;
			}
			string[] directories = Directory.GetDirectories(_parent.Directory);
			System.Array.Sort(directories);
			MAPIFolder[] folders = new MAPIFolder[directories.Length];
			for (int i = 0; i < directories.Length; i++)
			{
				folders[i] = new MAPIFolder(_parent, directories[i]);
			}
			return folders;
		}

		/// <summary>
		/// The folder at a position counted from 1.
		/// </summary>
		public MAPIFolder this[object Index]
		{
			// Unlike Outlook, which also accepts a folder name, this stub takes only a number; a
			// string index throws InvalidCastException.
			get { return List()[(int)Index - 1]; }
		}

		public MAPIFolder Add(string Name)
		{
			return new MAPIFolder(_parent, Directory.CreateDirectory(Path.Combine(_parent.Directory, Name)).FullName);
		}

		public IEnumerator GetEnumerator()
		{
			return List().GetEnumerator();
		}
	}
}
