using System;
using System.Windows.Forms;
using OEWrapper;

namespace PickFolder
{
	/// <summary>
	/// Shows the Outlook Express folder picker over the store (OE_STORE_DIR) and prints the
	/// chosen folder's path after OK.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			using (OEPickFolder dialog = new OEPickFolder(null, "Pick a folder"))
			{
				// Under Mono a tree view loses its selection once the dialog's window is gone, so the
				// path is read as the dialog closes.
				string selectedFolder = null;
				dialog.FormClosed += delegate { selectedFolder = dialog.SelectedFolder; };
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					Console.WriteLine(selectedFolder);
				}
			}
		}
	}
}
