// Stand-in for Outlook's NameSpace: the stores (one here), the offline state (switched by the
// explorer's Work Offline check box) and the folder picker, a plain list of the store's folders.
using System.Collections;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
	public class NameSpace
	{
		private Folders _folders;
		private bool _offline;

		internal NameSpace(MAPIFolder store)
		{
			_folders = new Folders(new MAPIFolder[] { store });
		}

		public Folders Folders
		{
			get { return _folders; }
		}

		public bool Offline
		{
			get { return _offline; }
			internal set { _offline = value; }
		}

		/// <summary>
		/// Lets the user choose a folder; null when the choice is cancelled.
		/// </summary>
		public MAPIFolder PickFolder()
		{
			ArrayList folders = new ArrayList();
			foreach (MAPIFolder store in _folders)
			{
				AddWithSubfolders(store, folders);
			}
			using (Form dialog = new Form())
			{
				ListBox list = new ListBox();
				list.Dock = DockStyle.Fill;
				list.DisplayMember = "FolderPath";
				list.DataSource = folders;
				Button ok = new Button();
				ok.Text = "OK";
				ok.Dock = DockStyle.Bottom;
				ok.DialogResult = DialogResult.OK;
				dialog.Text = "Select Folder";
				dialog.Controls.Add(list);
				dialog.Controls.Add(ok);
				dialog.AcceptButton = ok;
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return null;
				}
				return (MAPIFolder)list.SelectedItem;
			}
		}

		private static void AddWithSubfolders(MAPIFolder folder, ArrayList list)
		{
			list.Add(folder);
			foreach (MAPIFolder child in folder.Folders)
			{
				AddWithSubfolders(child, list);
			}
		}
	}
}
