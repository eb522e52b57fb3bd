/*
 * Drives the folder picker dialog over a folder store built on disk. It checks the tree the dialog
 * shows, when OK is refused, and that new folders and renames appear as directories. The store is
 * given through OE_STORE_DIR before the connector is made, and the dialog's private tree and
 * handlers are reached through the InputTypesTests reflection helpers.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using OEWrapper;
using Xunit;

namespace GalriNo.Tests
{
	public class OEPickFolderTests
	{
		[Fact]
		public void PickerShowsCreatesRenamesAndChoosesFolders()
		{
			string store = Path.Combine(TestPaths.NewDirectory(), "Local Folders");
			Directory.CreateDirectory(Path.Combine(store, "Inbox", "Work"));
			// Thirty subfolders under Outbox make the tree tall enough to scroll, so a folder can
			// sit at its top.
			for (int i = 0; i < 30; i++)
			{
				Directory.CreateDirectory(Path.Combine(store, "Outbox", "Folder" + i.ToString("00")));
			}
			Environment.SetEnvironmentVariable("OE_STORE_DIR", store);

			using (OEConnector connector = new OEConnector())
			using (OEPickFolder dialog = new OEPickFolder(connector, "Pick"))
			{
				dialog.Show();
				TreeView tree = (TreeView)InputTypesTests.Control(dialog, "treeViewFolders");
				TreeNode root = tree.Nodes[0];
				Assert.Equal("Local Folders", root.Text);
				Assert.True(root.IsExpanded);
				Assert.Equal(new[] { "Inbox", "Outbox" }, new[] { root.Nodes[0].Text, root.Nodes[1].Text });
				Assert.Equal("Work", root.Nodes[0].Nodes[0].Text);

				// OK is refused with no selection and on the root, but not on a folder that the
				// scrolled tree shows at its top.
				dialog.DialogResult = DialogResult.OK;
				tree.SelectedNode = null;
				Assert.True(Closing(dialog).Cancel);
				tree.SelectedNode = root;
				Assert.True(Closing(dialog).Cancel);
				TreeNode outbox = root.Nodes[1];
				outbox.Expand();
				tree.TopNode = outbox.Nodes[9];
				tree.SelectedNode = outbox.Nodes[9];
				Assert.Same(outbox.Nodes[9], tree.TopNode);
				Assert.False(Closing(dialog).Cancel);

				TreeNode inbox = root.Nodes[0];
				tree.SelectedNode = inbox;
				InputTypesTests.Handler(dialog, "buttonNewFolder_Click", EventArgs.Empty);
				// The second New Folder under the same parent gets a 1 appended, because the first
				// name is already taken.
				InputTypesTests.Handler(dialog, "buttonNewFolder_Click", EventArgs.Empty);
				Assert.True(Directory.Exists(Path.Combine(store, "Inbox", "New Folder")));
				Assert.True(Directory.Exists(Path.Combine(store, "Inbox", "New Folder1")));

				// Renaming the node renames its directory, so New Folder is gone and Feeds exists.
				Assert.Equal("Feeds", EditLabel(tree, inbox.Nodes[1], "Feeds"));
				Assert.True(Directory.Exists(Path.Combine(store, "Inbox", "Feeds")));
				Assert.False(Directory.Exists(Path.Combine(store, "Inbox", "New Folder")));

				// A name a sibling has already fails, and the old label comes back.
				Assert.Equal("New Folder1", EditLabel(tree, inbox.Nodes[2], "Work"));
				Assert.True(Directory.Exists(Path.Combine(store, "Inbox", "New Folder1")));

				tree.SelectedNode = inbox.Nodes[0];
				// The selected path joins the node labels from the root with tabs.
				Assert.Equal("Local Folders\tInbox\tWork", dialog.SelectedFolder);
				Assert.False(Closing(dialog).Cancel);
			}
		}

		/// <summary>
		/// Edits a node's label as a user does, and gives the label it keeps.
		/// </summary>
		private static string EditLabel(TreeView tree, TreeNode node, string label)
		{
			// BeginEdit puts a TextBox into the tree's Controls. Typing into it and then calling
			// EndEdit(false) commits the label, unless the dialog's edit handling turns it back.
			node.BeginEdit();
			foreach (Control control in tree.Controls)
			{
				if (control is TextBox)
				{
					control.Text = label;
				}
			}
			node.EndEdit(false);
			return node.Text;
		}

		private static CancelEventArgs Closing(Form dialog)
		{
			CancelEventArgs e = new CancelEventArgs();
			// Runs the dialog's Closing handler directly and returns its arguments, so a test can
			// read Cancel.
			InputTypesTests.Handler(dialog, "OEPickFolder_Closing", e);
			return e;
		}
	}
}
