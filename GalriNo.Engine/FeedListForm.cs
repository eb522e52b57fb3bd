/*
 * Shows every feed in a read-only grid and lets the user add, edit, remove and toggle feeds. The
 * grid is bound to a DataTable built from the feed list. Each handler changes the Feeds collection
 * and the matching table row together before saving, so the two stay in step. Rows and feeds are
 * matched to each other through the ID column in both directions.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using GalriNo.Helpers;
using GalriNo.InputInterface;
using GalriNo.InputTypes.Rss;

namespace GalriNo.Engine
{
    /// <summary>
    /// Dialog that lists the feeds and adds, edits, removes, enables and disables them; the feed
    /// list is saved after each change.
    /// </summary>
    public class FeedListForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.DataGridView dataGridViewFeeds;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonEnable;
        private System.Windows.Forms.Button buttonClose;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The feed collection, settings and output bridge come from the caller; the form edits the
        /// collection in place.
        /// </summary>
        private Feeds _feeds;
        private AppConfiguration _appConfig;
        private OutputInterface _outputInterface;
        /// <summary>
        /// Holds one row per feed, with columns from Feed.BuildDataTableSkeleton and values from
        /// Feed.ToArray, so those two must keep the same column order.
        /// </summary>
        private DataTable _table;

        public FeedListForm(Feeds feeds, AppConfiguration appConfig, OutputInterface outputInterface)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            _feeds = feeds;
            _appConfig = appConfig;
            _outputInterface = outputInterface;

            _table = Feed.BuildDataTableSkeleton();
            foreach (Feed feed in _feeds.ToArray())
            {
                _table.Rows.Add(feed.ToArray());
            }
            // Bound only after all rows have been added.
            dataGridViewFeeds.DataSource = _table;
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
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridViewFeeds = new System.Windows.Forms.DataGridView();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonEnable = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFeeds)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewFeeds
            // 
            this.dataGridViewFeeds.AllowUserToAddRows = false;
            this.dataGridViewFeeds.AllowUserToDeleteRows = false;
            this.dataGridViewFeeds.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewFeeds.Location = new System.Drawing.Point(8, 8);
            this.dataGridViewFeeds.Name = "dataGridViewFeeds";
            this.dataGridViewFeeds.ReadOnly = true;
            this.dataGridViewFeeds.RowHeadersVisible = false;
            this.dataGridViewFeeds.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewFeeds.Size = new System.Drawing.Size(616, 344);
            this.dataGridViewFeeds.TabIndex = 0;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Location = new System.Drawing.Point(632, 8);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(96, 23);
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "Add...";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEdit.Location = new System.Drawing.Point(632, 40);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(96, 23);
            this.buttonEdit.TabIndex = 2;
            this.buttonEdit.Text = "Edit...";
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemove.Location = new System.Drawing.Point(632, 72);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(96, 23);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonEnable
            // 
            this.buttonEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEnable.Location = new System.Drawing.Point(632, 104);
            this.buttonEnable.Name = "buttonEnable";
            this.buttonEnable.Size = new System.Drawing.Size(96, 23);
            this.buttonEnable.TabIndex = 4;
            this.buttonEnable.Text = "Enable/Disable";
            this.buttonEnable.Click += new System.EventHandler(this.buttonEnable_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(632, 329);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(96, 23);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.Text = "Close";
            // 
            // FeedListForm
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(736, 360);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonEnable);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.dataGridViewFeeds);
            this.Name = "FeedListForm";
            this.Text = "GalriNo Feeds";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFeeds)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Maps each selected grid row back to its Feed by reading the ID column of the bound row
        /// and looking it up in the collection; an empty selection gives an empty array.
        /// </summary>
        private Feed[] GetSelectedFeeds()
        {
            ArrayList selected = new ArrayList();
            foreach (DataGridViewRow row in dataGridViewFeeds.SelectedRows)
            {
                DataRowView rowView = (DataRowView)row.DataBoundItem;
                selected.Add(_feeds.Find((string)rowView[Feed.ColumnName_ID]));
            }
            return (Feed[])selected.ToArray(typeof(Feed));
        }

        /// <summary>
        /// Searches the table row by row for the FeedID and returns null when no row matches.
        /// </summary>
        private DataRow FindRow(Feed feed)
        {
            foreach (DataRow row in _table.Rows)
            {
                if ((string)row[Feed.ColumnName_ID] == feed.FeedID)
                {
                    return row;
                }
            }
            return null;
        }

        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            FeedInfoUpdateForm form = new FeedInfoUpdateForm(_outputInterface, _appConfig.Proxy, _appConfig.Authentication, _appConfig.AddFeedTitleToDefaultFeedFolder);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The new feed goes into both the collection and the table before the list is
                // saved.
                _feeds.Add(form.Feed);
                _table.Rows.Add(form.Feed.ToArray());
                _feeds.Save();
            }
        }

        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            Feed[] selected = GetSelectedFeeds();
            if (selected.Length == 0)
            {
                return;
            }
            if (selected.Length > 1)
            {
                GuiHelper.MessageBox(StringHelper.GetResourceString(StringHelper.THIS_OPERATION_CAN_BE_PERFORMED_ON_ONLY_ONE_FEED));
                return;
            }
            // The update form comes from the feed itself, so the feed's type decides which dialog
            // opens.
            FeedUpdateForm form = selected[0].GetUpdateForm(_outputInterface, _appConfig.Proxy, _appConfig.Authentication, _appConfig.AddFeedTitleToDefaultFeedFolder);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // form.Feed may be a new object. Replace and FindRow rely on it keeping the FeedID
                // of selected[0], so the old row is found and overwritten with the new values.
                _feeds.Replace(form.Feed);
                FindRow(selected[0]).ItemArray = form.Feed.ToArray();
                _feeds.Save();
            }
        }

        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            Feed[] selected = GetSelectedFeeds();
            // Confirmation is asked only when something is selected, because || stops at the empty
            // check.
            if (selected.Length == 0 ||
                MessageBox.Show(StringHelper.GetResourceString(StringHelper.ARE_YOU_SURE), "GalriNo", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            foreach (Feed feed in selected)
            {
                // The feed's data files are deleted before the feed leaves the collection and the
                // table.
                foreach (string file in feed.GetFeedDataFiles())
                {
                    IOHelper.ForceDelete(file);
                }
                _feeds.Remove(feed);
                _table.Rows.Remove(FindRow(feed));
            }
            // Saved once, after all selected feeds have been removed.
            _feeds.Save();
        }

        private void buttonEnable_Click(object sender, System.EventArgs e)
        {
            foreach (Feed feed in GetSelectedFeeds())
            {
                // Each selected feed flips on its own, so a mixed selection swaps states rather
                // than setting them all alike.
                feed.Enabled = !feed.Enabled;
                FindRow(feed)[Feed.ColumnName_Enabled] = feed.Enabled;
            }
            // Saves even when nothing was selected.
            _feeds.Save();
        }
    }
}
