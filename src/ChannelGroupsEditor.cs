using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The grid of the channel groups of a DC power instrument: a row per ChannelGroup child with its name and channels,
    /// and a new-row line to add one. Each change is one undo step.
    /// </summary>
    class ChannelGroupsEditor : UserControl
    {
        #region Fields

        private NodeEditor mNodeEditor;
        private bool mPopulating;
        private readonly List<XmlNode> mChannelGroupsToDelete = new List<XmlNode>();

        // The cells whose value changed and is not written yet, as (column, row).
        private readonly List<Point> mChangedCells = new List<Point>();

        private DataGridView channelGroupsDataGridView;
        private DataGridViewCustomTextBoxColumn nameColumn;
        private DataGridViewCustomTextBoxColumn channelsColumn;

        #endregion

        public ChannelGroupsEditor()
        {
            InitializeComponent();
        }

        #region Populate

        /// <summary>
        /// Shows the ChannelGroup children of the instrument; the rows stay, only their values are updated.
        /// </summary>
        /// <param name="nodeEditor">The editor of the NIDCPowerInstrument node.</param>
        internal void Populate(NodeEditor nodeEditor)
        {
            mNodeEditor = nodeEditor;
            List<XmlNode> channelGroups = GetChannelGroups();

            mPopulating = true;
            // The last row is the grid's new-row line.
            DataGridViewRowCollection rows = channelGroupsDataGridView.Rows;
            while (rows.Count - 1 > channelGroups.Count)
            {
                rows.RemoveAt(rows.Count - 2);
            }
            while (rows.Count - 1 < channelGroups.Count)
            {
                rows.Add();
            }
            for (int rowIndex = 0; rowIndex < channelGroups.Count; rowIndex++)
            {
                DataGridViewRow row = rows[rowIndex];
                row.Tag = channelGroups[rowIndex];
                row.Cells[nameColumn.Index].Value = PinMapEditingModel.GetAttributeValueOrEmptyString(channelGroups[rowIndex], PinMapXmlAttributes.name);
                row.Cells[channelsColumn.Index].Value = PinMapEditingModel.GetAttributeValueOrEmptyString(channelGroups[rowIndex], PinMapXmlAttributes.channels);
            }
            mPopulating = false;
            // Under Mono a grid made during an edit does not size its columns to their cells by itself.
            channelGroupsDataGridView.AutoResizeColumns();
        }

        private List<XmlNode> GetChannelGroups()
        {
            return mNodeEditor.Node.ChildNodes.Cast<XmlNode>()
                .Where(child => child.LocalName == PinMapXmlNodes.ChannelGroupSubNode).ToList();
        }

        #endregion

        #region Editing

        private void channelGroupsDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (mPopulating || e.RowIndex < 0)
                return;

            // The edit populates the grid again: it waits until the grid has finished committing the cell (and adding
            // the row). Under Mono the cell has its new value only then.
            mChangedCells.Add(new Point(e.ColumnIndex, e.RowIndex));
            BeginInvoke(new Action(WriteChangedCells));
        }

        // The grid commits a value still being typed when it loses the focus, e.g. to the tree, which then shows
        // another panel before a later write would come: the value is written at once.
        private void channelGroupsDataGridView_Leave(object sender, EventArgs e)
        {
            if (channelGroupsDataGridView.IsCurrentCellInEditMode)
            {
                channelGroupsDataGridView.EndEdit();
            }
            WriteChangedCells();
        }

        private void WriteChangedCells()
        {
            List<Point> changedCells = new List<Point>(mChangedCells);
            mChangedCells.Clear();
            foreach (Point cell in changedCells)
            {
                SetChannelGroupAttribute(cell.Y, cell.X);
            }
        }

        /// <summary>
        /// Writes the cell's value to the attribute of the row's ChannelGroup as one undo step; a row without one, which
        /// the user has just added, gets a new ChannelGroup whose other attribute is empty.
        /// </summary>
        private void SetChannelGroupAttribute(int rowIndex, int columnIndex)
        {
            DataGridViewRow row = channelGroupsDataGridView.Rows[rowIndex];
            string attribute = columnIndex == nameColumn.Index ? PinMapXmlAttributes.name : PinMapXmlAttributes.channels;
            string value = row.Cells[columnIndex].Value as string ?? string.Empty;
            XmlElement channelGroup = row.Tag as XmlElement;
            if (row.IsNewRow || (channelGroup != null && channelGroup.GetAttribute(attribute) == value))
                return;

            mNodeEditor.ApplyEdit(NodeFields.ChannelGroups, EditType.Normal, () =>
            {
                if (channelGroup == null)
                {
                    XmlDocument document = mNodeEditor.Node.OwnerDocument;
                    channelGroup = document.CreateElement(PinMapXmlNodes.ChannelGroupSubNode, document.DocumentElement.NamespaceURI);
                    channelGroup.SetAttribute(PinMapXmlAttributes.name, string.Empty);
                    channelGroup.SetAttribute(PinMapXmlAttributes.channels, string.Empty);
                    mNodeEditor.Node.AppendChild(channelGroup);
                }
                channelGroup.SetAttribute(attribute, value);
            });
        }

        // The Delete key deletes the selected rows. The grid's UserDeletingRow is not used: Mono does not raise it.
        private void channelGroupsDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete)
                return;

            foreach (DataGridViewRow row in channelGroupsDataGridView.SelectedRows)
            {
                if (row.Tag is XmlNode channelGroup)
                {
                    mChannelGroupsToDelete.Add(channelGroup);
                }
            }
            // The rows deleted at once are one undo step, made once the grid is done with the key.
            BeginInvoke(new Action(DeleteChannelGroups));
            e.Handled = true;
        }

        private void DeleteChannelGroups()
        {
            if (mChannelGroupsToDelete.Count == 0)
                return;

            mNodeEditor.ApplyEdit(NodeFields.ChannelGroups, EditType.Normal, () =>
            {
                foreach (XmlNode channelGroup in mChannelGroupsToDelete)
                {
                    channelGroup.ParentNode?.RemoveChild(channelGroup);
                }
            });
            mChannelGroupsToDelete.Clear();
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            channelGroupsDataGridView = new DataGridView();
            nameColumn = new DataGridViewCustomTextBoxColumn();
            channelsColumn = new DataGridViewCustomTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)channelGroupsDataGridView).BeginInit();
            SuspendLayout();
            //
            // channelGroupsDataGridView
            //
            channelGroupsDataGridView.AllowUserToResizeRows = false;
            channelGroupsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            channelGroupsDataGridView.Columns.AddRange(new DataGridViewColumn[] { nameColumn, channelsColumn });
            channelGroupsDataGridView.Dock = DockStyle.Fill;
            channelGroupsDataGridView.Location = new Point(0, 0);
            channelGroupsDataGridView.Name = "channelGroupsDataGridView";
            channelGroupsDataGridView.Size = new Size(715, 337);
            channelGroupsDataGridView.TabIndex = 0;
            channelGroupsDataGridView.CellValueChanged += new DataGridViewCellEventHandler(channelGroupsDataGridView_CellValueChanged);
            channelGroupsDataGridView.KeyDown += new KeyEventHandler(channelGroupsDataGridView_KeyDown);
            channelGroupsDataGridView.Leave += new EventHandler(channelGroupsDataGridView_Leave);
            //
            // nameColumn
            //
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            nameColumn.HeaderText = LocalizedStrings.Name;
            nameColumn.MinimumWidth = NodeEditorConstants.MinimumChannelGroupConfigurationColumnWidth;
            nameColumn.Name = "nameColumn";
            nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // channelsColumn
            //
            channelsColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            channelsColumn.HeaderText = LocalizedStrings.Channels;
            channelsColumn.MinimumWidth = NodeEditorConstants.MinimumChannelGroupConfigurationColumnWidth;
            channelsColumn.Name = "channelsColumn";
            channelsColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // ChannelGroupsEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(channelGroupsDataGridView);
            Name = "ChannelGroupsEditor";
            Size = new Size(715, 337);
            ((System.ComponentModel.ISupportInitialize)channelGroupsDataGridView).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
