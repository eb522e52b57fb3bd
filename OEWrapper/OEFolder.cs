namespace OEWrapper
{
	/// <summary>
	/// One folder of the Outlook Express store.
	/// </summary>
	public class OEFolder
	{
		private OEAPI.OEStoreFolder _folder;

		internal OEFolder(OEAPI.OEStoreFolder folder)
		{
			_folder = folder;
		}

		public string Name
		{
			get { return _folder.Name; }
		}

		public OEFolder[] GetFolders()
		{
			OEAPI.OEStoreFolder[] children = _folder.GetSubFolders();
			OEFolder[] folders = new OEFolder[children.Length];
			for (int i = 0; i < children.Length; i++)
			{
				folders[i] = new OEFolder(children[i]);
			}
			return folders;
		}

		/// <returns>True if the folder took the new name</returns>
		public bool RenameFolder(string newName)
		{
			return _folder.Rename(newName);
		}

		/// <returns>The new sub-folder, or null if it could not be created</returns>
		public OEFolder CreateFolder(string name)
		{
			OEAPI.OEStoreFolder folder = _folder.CreateSubFolder(name);
			return (folder == null) ? null : new OEFolder(folder);
		}
	}
}
