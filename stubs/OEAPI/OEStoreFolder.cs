// Stand-in for a folder of the Outlook Express store: a directory.
using System;
using System.IO;

namespace OEAPI
{
	public class OEStoreFolder
	{
		private string _directory;
		private bool _isRoot;

		internal OEStoreFolder(string directory, bool isRoot)
		{
			_directory = directory;
			_isRoot = isRoot;
		}

		public string Name
		{
			get { return Path.GetFileName(_directory); }
		}

		public OEStoreFolder[] GetSubFolders()
		{
			string[] directories = Directory.GetDirectories(_directory);
			Array.Sort(directories);
			OEStoreFolder[] folders = new OEStoreFolder[directories.Length];
			for (int i = 0; i < directories.Length; i++)
			{
				folders[i] = new OEStoreFolder(directories[i], false);
			}
			return folders;
		}

		/// <summary>
		/// False when the name is empty or not a file name, a sibling has it, or this is the
		/// store's top folder.
		/// </summary>
		public bool Rename(string newName)
		{
			string target = Sibling(newName);
			if (_isRoot || target == null || Directory.Exists(target))
			{
				return false;
			}
			Directory.Move(_directory, target);
			_directory = target;
			return true;
		}

		/// <summary>
		/// The new sub-folder, or null when the name is taken or not a file name.
		/// </summary>
		public OEStoreFolder CreateSubFolder(string name)
		{
			if (!IsFolderName(name) || Directory.Exists(Path.Combine(_directory, name)))
			{
				return null;
			}
			return new OEStoreFolder(Directory.CreateDirectory(Path.Combine(_directory, name)).FullName, false);
		}

		private string Sibling(string name)
		{
			return IsFolderName(name) ? Path.Combine(Path.GetDirectoryName(_directory), name) : null;
		}

		private static bool IsFolderName(string name)
		{
			return name != null && name.Trim() != "" && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
		}
	}
}
