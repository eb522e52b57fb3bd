/*
 * A modal dialog for picking a folder from a tree of OEFolder objects reached through an
 * OEConnector. It loads tree levels on demand, renames and creates folders in place, and keeps its
 * controls placed as the window is resized. Each node's Tag holds its OEFolder, which the expand,
 * rename and create handlers read back. The tree loads one level ahead of what is expanded, so
 * nodes with subfolders can show as expandable. SelectedFolder returns the selected node's path
 * from the root, and Closing refuses OK while nothing or only the root is selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace OEWrapper
{
	public class OEPickFolder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView treeViewFolders;
		private System.Windows.Forms.Button buttonNewFolder;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		private System.Drawing.Size _initWindowSize;
		private System.Drawing.Size _initTreeViewSize;
		private System.Drawing.Point _initNewFolderButtonLocation;
		private System.Drawing.Point _initOkButtonLocation;
		private System.Drawing.Point _initCancelButtonLocation;
		private System.Drawing.Rectangle _initLineBounds;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True only when the constructor created its own connector. Dispose then disposes it, and
		/// leaves a connector passed in by the caller alone.
		/// </summary>
		private bool _localOEConnector = false;
		private OEConnector _oeConnector = null;

		public OEPickFolder(OEConnector oeConnector, string title)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = title;

			if (oeConnector == null)
			{
				_oeConnector = new OEConnector();
				_localOEConnector = true;
			}
			else
			{
				_oeConnector = oeConnector;
				_localOEConnector = false;
			}

			// Fills the root's first level before expanding it, so the root has children to show.
			// Expanding the root then runs BeforeExpand, which loads the level below.
			OEFolder rootFolder = _oeConnector.GetRootFolder();

			TreeNode rootNode = new TreeNode(rootFolder.Name);
			rootNode.Tag = rootFolder;
			treeViewFolders.Nodes.Add(rootNode);

			ExpandNode(rootNode);
			rootNode.Expand();
		}

		public string SelectedFolder
		{
			get
			{
				if (treeViewFolders.SelectedNode == null)
				{
					return null;
				}

				TreeNode treeNode = treeViewFolders.SelectedNode;

				// Walks up to the root, putting each ancestor's text in front with a tab between.
				// For root "Root" with child "A" and grandchild "B", selecting B gives
				// "Root\tA\tB".
				string strFolder = treeNode.Text;
				while (treeNode.Parent != null)
				{
					treeNode = treeNode.Parent;
					strFolder = treeNode.Text + "\t" + strFolder;
				}

				return strFolder;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (_oeConnector != null && _localOEConnector == true)
				{
					_oeConnector.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected void ExpandNode(TreeNode node)
		{
			// Clearing first means repeated calls rebuild the child list from the store instead of
			// adding duplicates. Any nodes loaded deeper below are dropped and reloaded later.
			node.Nodes.Clear();

			OEFolder folder = (OEFolder)node.Tag;

			OEFolder[] childFolders = folder.GetFolders();
			foreach(OEFolder childFolder in childFolders)
			{
				TreeNode childNode = new TreeNode(childFolder.Name);
				childNode.Tag = childFolder;
				node.Nodes.Add(childNode);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeViewFolders = new System.Windows.Forms.TreeView();
			this.buttonNewFolder = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// treeViewFolders
			// 
			this.treeViewFolders.ImageIndex = -1;
			this.treeViewFolders.LabelEdit = true;
			this.treeViewFolders.Location = new System.Drawing.Point(8, 8);
			this.treeViewFolders.Name = "treeViewFolders";
			this.treeViewFolders.SelectedImageIndex = -1;
			this.treeViewFolders.Size = new System.Drawing.Size(288, 288);
			this.treeViewFolders.TabIndex = 0;
			this.treeViewFolders.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewFolders_AfterLabelEdit);
			this.treeViewFolders.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewFolders_BeforeExpand);
			// 
			// buttonNewFolder
			// 
			this.buttonNewFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonNewFolder.Location = new System.Drawing.Point(304, 8);
			this.buttonNewFolder.Name = "buttonNewFolder";
			this.buttonNewFolder.Size = new System.Drawing.Size(80, 23);
			this.buttonNewFolder.TabIndex = 1;
			this.buttonNewFolder.Text = "New Folder";
			this.buttonNewFolder.Click += new System.EventHandler(this.buttonNewFolder_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(8, 296);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(376, 8);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.Location = new System.Drawing.Point(304, 312);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(216, 312);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// OEPickFolder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 341);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonNewFolder);
			this.Controls.Add(this.treeViewFolders);
			this.Name = "OEPickFolder";
			this.Text = "OEPickFolder";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OEPickFolder_Closing);
			this.Load += new System.EventHandler(this.OEPickFolder_Load);
			this.SizeChanged += new System.EventHandler(this.OEPickFolder_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Loads the grandchildren of the node being expanded, so each child shows whether it has
		/// subfolders before it is opened.
		/// </summary>
		private void treeViewFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node != null && e.Node.Nodes != null)
			{
				foreach(TreeNode child in e.Node.Nodes)
				{
					ExpandNode(child);
				}
			}
		}

		private void treeViewFolders_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if (e.Node != null)
			{
				OEFolder folder = (OEFolder)e.Node.Tag;
				// A false result cancels the edit, so the node keeps its old text and the tree
				// stays in step with the store.
				bool success = folder.RenameFolder(e.Label);

				if (!success)
				{
					e.CancelEdit = true;
				}
			}
		}

		/// <summary>
		/// Finds a direct child by an exact, case-sensitive match on its text. Returns null for a
		/// null parent or when no child matches.
		/// </summary>
		protected static TreeNode GetChildNodeByName(TreeNode parent, string childText)
		{
			if (parent == null)
			{
				return null;
			}

			foreach(TreeNode child in parent.Nodes)
			{
				if (child.Text == childText)
				{
					return child;
				}
			}

			return null;
		}

		private void buttonNewFolder_Click(object sender, System.EventArgs e)
		{
			if (treeViewFolders.SelectedNode != null)
			{
				string FolderBase = "New Folder";
				string FolderName = FolderBase;
				int FolderCount = 0;

				// Appends a counter with no space until the name is unused. If "New Folder" and
				// "New Folder1" exist, the loop yields "New Folder2".
				while (GetChildNodeByName(treeViewFolders.SelectedNode, FolderName) != null)
				{
					FolderCount++;
					FolderName = FolderBase + FolderCount;
				}

				TreeNode newFolderNode = new TreeNode(FolderName);
				OEFolder parentFolder = (OEFolder)treeViewFolders.SelectedNode.Tag;
				// The folder is created in the store before a node is added. On failure the
				// message is shown and the tree is left unchanged.
				OEFolder newFolder = parentFolder.CreateFolder(newFolderNode.Text);

				if (newFolder == null)
				{
					System.Windows.Forms.MessageBox.Show("Failed to create new folder",
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				newFolderNode.Tag = newFolder;
				treeViewFolders.SelectedNode.Nodes.Add(newFolderNode);
			}
		}

		private void OEPickFolder_Load(object sender, System.EventArgs e)
		{
			// Taken once the form has autoscaled its controls to the font, before any resize by
			// the user; these are both the minimum window size and the base for the layout deltas.
			_initWindowSize = this.Size;
			_initTreeViewSize = this.treeViewFolders.Size;
			_initNewFolderButtonLocation = this.buttonNewFolder.Location;
			_initOkButtonLocation = this.buttonOK.Location;
			_initCancelButtonLocation = this.buttonCancel.Location;
			_initLineBounds = this.groupBox1.Bounds;
		}

		private void OEPickFolder_SizeChanged(object sender, System.EventArgs e)
		{
			// Before Load the form is still laying itself out.
			if (_initWindowSize.IsEmpty)
			{
				return;
			}
			// Clamps the window to its size at Load, so it cannot shrink below that size.
			int newHeight = System.Math.Max(this.Size.Height, _initWindowSize.Height);
			int newWidth = System.Math.Max(this.Size.Width, _initWindowSize.Width);

			this.Size = new Size(newWidth, newHeight);

			// The deltas grow the tree and move the controls by the same amount. With the designer
			// layout, widening by 50 makes the tree 338 wide and moves New Folder from X 304 to
			// 354.
			int deltaWidth = this.Size.Width - _initWindowSize.Width;
			int deltaHeight = this.Size.Height - _initWindowSize.Height;

			this.treeViewFolders.Size = new Size(_initTreeViewSize.Width + deltaWidth,
				_initTreeViewSize.Height + deltaHeight);
			this.buttonNewFolder.Location = new Point(
				_initNewFolderButtonLocation.X + deltaWidth,
				_initNewFolderButtonLocation.Y);
			this.buttonOK.Location = new Point(
				_initOkButtonLocation.X + deltaWidth,
				_initOkButtonLocation.Y + deltaHeight);
			this.buttonCancel.Location = new Point(
				_initCancelButtonLocation.X + deltaWidth,
				_initCancelButtonLocation.Y + deltaHeight);
			// The group box serves as a separator line. It moves down with the bottom edge and
			// stretches in width, and its height stays fixed.
			this.groupBox1.Bounds = new Rectangle(_initLineBounds.X,
				_initLineBounds.Y + deltaHeight, _initLineBounds.Width + deltaWidth,
				_initLineBounds.Height);
		}

		/// <summary>
		/// OK only closes once a node is selected and it is not the tree's root; otherwise the
		/// close is cancelled and the dialog stays open. Cancel always closes.
		/// </summary>
		private void OEPickFolder_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK)
			{
				if (treeViewFolders.SelectedNode == null)
				{
					e.Cancel = true;
				}
				else if (treeViewFolders.SelectedNode == treeViewFolders.Nodes[0])
				{
					e.Cancel = true;
				}
			}
		}
	}
}
