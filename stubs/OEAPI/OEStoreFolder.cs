// Stand-in for a folder of the Outlook Express store: a directory. A folder keeps its parent
// and its own name, so its directory follows a rename of any folder above it.
using System;
using System.IO;

namespace OEAPI
{
	public class OEStoreFolder
	{
		private OEStoreFolder _parent;
		private string _name;

		/// <summary>
		/// The store's top folder has no parent, and its name is its full directory.
		/// </summary>
		internal OEStoreFolder(OEStoreFolder parent, string name)
		{
			_parent = parent;
			_name = name;
		}

		public string Name
		{
			get { return Path.GetFileName(FullPath); }
		}

		private string FullPath
		{
			get { return (_parent == null) ? _name : Path.Combine(_parent.FullPath, _name); }
		}

		public OEStoreFolder[] GetSubFolders()
		{
			string[] directories = Directory.GetDirectories(FullPath);
			Array.Sort(directories);
			OEStoreFolder[] folders = new OEStoreFolder[directories.Length];
			for (int i = 0; i < directories.Length; i++)
			{
				folders[i] = new OEStoreFolder(this, Path.GetFileName(directories[i]));
			}
			return folders;
		}

		/// <summary>
		/// False when the name is empty or not a file name, a sibling has it, or this is the
		/// store's top folder.
		/// </summary>
		public bool Rename(string newName)
		{
			string target = (_parent == null) ? null : Sibling(newName);
			if (target == null || Directory.Exists(target))
			{
				return false;
			}
			Directory.Move(FullPath, target);
			_name = newName;
			return true;
		}

		/// <summary>
		/// The new sub-folder, or null when the name is taken or not a file name.
		/// </summary>
		public OEStoreFolder CreateSubFolder(string name)
		{
			if (!IsFolderName(name) || Directory.Exists(Path.Combine(FullPath, name)))
			{
				return null;
			}
			Directory.CreateDirectory(Path.Combine(FullPath, name));
			return new OEStoreFolder(this, name);
		}

		private string Sibling(string name)
		{
			return IsFolderName(name) ? Path.Combine(_parent.FullPath, name) : null;
		}

		private static bool IsFolderName(string name)
		{
			return name != null && name.Trim() != "" && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
		}
	}
}
