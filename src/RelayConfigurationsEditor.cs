/*
 * Shows relay configurations as a grid and writes the position a user picks back into the pin map
 * XML. Populate reads the model's site relays, system relays and relay groups and rebuilds the
 * position columns only when that list changes. It then fills one row per configuration and keeps
 * the configuration's XmlNode in the row's Tag. A click, or F4 or Space, on a position cell opens
 * a three-item menu, and ShowPositionMenu remembers which cell it was. The menu handler maps that
 * cell back through the Tag and mRelayNames to SetRelayPosition, which changes the XML inside one
 * NodeEditor.ApplyEdit call. The last column is recomputed from the XML on each Populate, with
 * relay groups expanded through the model's relay references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The grid of relay configurations: a row per configuration, a column per site relay, system relay and relay group
    /// whose cell chooses the position the configuration gives it (a RelayPosition child), and a last, read-only column
    /// with the state the configuration leaves each relay in.
    /// </summary>
    class RelayConfigurationsEditor : UserControl
    {
        #region Fields

        /// <summary>
        /// Receives every edit through ApplyEdit; it is set only by Populate, so Populate must run
        /// before any menu item is clicked.
        /// </summary>
        private NodeEditor mNodeEditor;
        /// <summary>
        /// Picks the node field an edit is reported under: RelayConfigurations when the grid shows
        /// every child, RelayConfiguration when it shows one node.
        /// </summary>
        private bool mAllConfigurations;

        // The cell whose position menu is shown.
        private int mPositionMenuRowIndex;
        /// <summary>
        /// Set together with the row index only in ShowPositionMenu; it is one more than the index
        /// into mRelayNames, because column 0 is the name column.
        /// </summary>
        private int mPositionMenuColumnIndex;

        // The relays and relay groups of the position columns, in column order after the name column.
        private readonly List<string> mRelayNames = new List<string>();

        /// <summary>
        /// Owns the context menu strip, so Dispose releases it with the control.
        /// </summary>
        private IContainer components;
        private DataGridView relayConfigurationsDataGridView;
        private DataGridViewTextBoxColumn nameColumn;
        private DataGridViewTextBoxColumn resultColumn;
        private ContextMenuStrip positionContextMenuStrip;
        private ToolStripMenuItem noActionMenuItem;
        private ToolStripMenuItem openMenuItem;
        private ToolStripMenuItem closedMenuItem;

        #endregion

        public RelayConfigurationsEditor()
        {
            InitializeComponent();
        }

        #region Populate

        /// <summary>
        /// Shows the relay configurations of the node: all those of a RelayConfigurations node, or the node itself
        /// when it is one RelayConfiguration.
        /// </summary>
        /// <param name="nodeEditor">The editor of the RelayConfigurations or RelayConfiguration node.</param>
        /// <param name="allConfigurations">True for a row per child configuration, false for the node's own row.</param>
        internal void Populate(NodeEditor nodeEditor, bool allConfigurations)
        {
            mNodeEditor = nodeEditor;
            mAllConfigurations = allConfigurations;
            IPinMapEditingModel model = nodeEditor.IFileEditingController.IPinMapEditingModel;
            // This order is the column order: site relays, then system relays, then relay groups;
            // the sample map gives K1, K2, RG1, so the columns are name, K1, K2, RG1, result.
            List<string> relayNames = model.SiteRelays.Concat(model.SystemRelays).Concat(model.RelayGroups).ToList();
            // In single mode the node itself is the only row, so its siblings and children are not
            // scanned for configurations.
            List<XmlNode> configurations = allConfigurations
                ? nodeEditor.Node.ChildNodes.Cast<XmlNode>().Where(child => child.LocalName == PinMapXmlNodes.RelayConfiguration).ToList()
                : new List<XmlNode> { nodeEditor.Node };

            // Columns are rebuilt only when the names or their order differ, so repopulating after
            // an edit keeps the existing relay columns.
            if (!relayNames.SequenceEqual(mRelayNames))
            {
                CreateRelayColumns(relayNames);
            }
            DataGridViewRowCollection rows = relayConfigurationsDataGridView.Rows;
            // Surplus rows are removed from the end and missing ones appended, so existing rows
            // are reused; every kept row is fully rewritten below.
            while (rows.Count > configurations.Count)
            {
                rows.RemoveAt(rows.Count - 1);
            }
            while (rows.Count < configurations.Count)
            {
                rows.Add();
            }
            for (int rowIndex = 0; rowIndex < configurations.Count; rowIndex++)
            {
                XmlNode configuration = configurations[rowIndex];
                DataGridViewRow row = rows[rowIndex];
                // The Tag is how positionMenuItem_Click finds the XML node of the clicked row.
                row.Tag = configuration;
                row.Cells[nameColumn.Index].Value = PinMapEditingModel.GetAttributeValueOrEmptyString(configuration, PinMapXmlAttributes.name);
                for (int relayIndex = 0; relayIndex < mRelayNames.Count; relayIndex++)
                {
                    // Cell relayIndex + 1 skips the name column; mRelayNames equals relayNames
                    // here, whether or not the columns were just rebuilt.
                    row.Cells[relayIndex + 1].Value = GetRelayPosition(configuration, mRelayNames[relayIndex]);
                }
                // resultColumn.Index stays last because relay columns are inserted before it, so
                // its index is mRelayNames.Count + 1.
                row.Cells[resultColumn.Index].Value = GetFinalRelayStates(configuration, model);
            }
            // Under Mono a grid made during an edit does not size its columns to their cells by itself.
            relayConfigurationsDataGridView.AutoResizeColumn(nameColumn.Index);
            relayConfigurationsDataGridView.AutoResizeColumn(resultColumn.Index);
        }

        /// <summary>
        /// Removes every relay column, then inserts one column per name at relayIndex + 1; for
        /// three names the inserts land at 1, 2 and 3, which pushes the result column to 4.
        /// </summary>
        private void CreateRelayColumns(List<string> relayNames)
        {
            DataGridViewColumnCollection columns = relayConfigurationsDataGridView.Columns;
            // While more than the name and result columns remain, index 1 is always a relay
            // column, so removing it repeatedly clears them all.
            while (columns.Count > 2)
            {
                columns.RemoveAt(1);
            }
            mRelayNames.Clear();
            mRelayNames.AddRange(relayNames);
            // The header style may have no font of its own, so the control's font is used to
            // measure header text.
            Font headerFont = relayConfigurationsDataGridView.ColumnHeadersDefaultCellStyle.Font ?? Font;
            for (int relayIndex = 0; relayIndex < relayNames.Count; relayIndex++)
            {
                // Read-only keeps the grid from opening its own combo box editor, so positions
                // change only through the menu; width is the minimum or the header text width plus
                // 10 pixels, whichever is larger.
                DataGridViewCustomComboBoxColumn column = new DataGridViewCustomComboBoxColumn
                {
                    Name = relayNames[relayIndex],
                    HeaderText = relayNames[relayIndex],
                    ReadOnly = true,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    Width = Math.Max(NodeEditorConstants.MinimumRelayConfigurationColumnWidth,
                        TextRenderer.MeasureText(relayNames[relayIndex], headerFont).Width + 10)
                };
                // The item texts match the three menu item texts, so any value the menu writes is
                // one of the column's items.
                column.Items.Add(NodeEditorConstants.DefaultRelayPosition);
                column.Items.AddRange(Enum.GetNames(typeof(RelayState)));
                columns.Insert(relayIndex + 1, column);
            }
        }

        /// <summary>Gets the RelayPosition children of a configuration that position the relay.</summary>
        private static List<XmlNode> GetRelayPositionNodes(XmlNode configuration, string relay)
        {
            // A relay may have several matching children; all are returned in document order, and
            // a RelayPosition without a relay attribute matches only an empty relay name.
            return configuration.ChildNodes.Cast<XmlNode>()
                .Where(child => child.LocalName == PinMapXmlNodes.RelayPosition
                    && PinMapEditingModel.GetAttributeValueOrEmptyString(child, PinMapXmlAttributes.relay) == relay)
                .ToList();
        }

        /// <summary>Gets the position the configuration gives the relay last, or DefaultRelayPosition where it gives none.</summary>
        private static string GetRelayPosition(XmlNode configuration, string relay)
        {
            // When one relay is positioned more than once, the last one wins, the same as in
            // GetFinalRelayStates, which applies positions in order.
            XmlNode relayPosition = GetRelayPositionNodes(configuration, relay).LastOrDefault();
            return relayPosition == null
                ? NodeEditorConstants.DefaultRelayPosition
                : PinMapEditingModel.GetAttributeValueOrEmptyString(relayPosition, PinMapXmlAttributes.positionOfRelay);
        }

        /// <summary>
        /// Gets the state the configuration leaves each relay in, e.g. "K1: Closed, K2: Open": its positions are applied
        /// in order, a relay group's to each relay it refers to. Relays without a position are not listed.
        /// </summary>
        private static string GetFinalRelayStates(XmlNode configuration, IPinMapEditingModel model)
        {
            // Keyed by relay name; a later position for the same relay overwrites the earlier one.
            Dictionary<string, string> states = new Dictionary<string, string>();
            foreach (XmlNode child in configuration.ChildNodes)
            {
                if (child.LocalName == PinMapXmlNodes.RelayPosition)
                {
                    // Each RelayPosition gets a fresh groupsSeen, so a group expanded for one
                    // position can still be expanded for a later one.
                    SetRelayState(PinMapEditingModel.GetAttributeValueOrEmptyString(child, PinMapXmlAttributes.relay),
                        PinMapEditingModel.GetAttributeValueOrEmptyString(child, PinMapXmlAttributes.positionOfRelay),
                        model.RelayReferences, states, new HashSet<string>());
                }
            }
            // Example: RC1 in the sample map gives "K1: Closed"; if RC1 also ended with RG1 set to
            // Open, RG1 refers to K1, and the result would be "K1: Open".
            List<string> relays = model.SiteRelays.Concat(model.SystemRelays).ToList();
            // Declared relays come first in model order, and Distinct drops a name that is both a
            // site and a system relay; names that got a state but are not declared relays follow.
            IEnumerable<string> positionedRelays = relays.Where(states.ContainsKey).Distinct().Concat(states.Keys.Except(relays));
            return string.Join(", ", positionedRelays.Select(relay => relay + ": " + states[relay]));
        }

        /// <summary>Sets the state of a relay, or of each relay a relay group refers to (a group that refers back to itself is skipped).</summary>
        private static void SetRelayState(string relay, string position, IDictionary<string, HashSet<string>> relayReferences,
            Dictionary<string, string> states, HashSet<string> groupsSeen)
        {
            // A name that has an entry in relayReferences is treated as a group and never gets a
            // state of its own; any other name is treated as a relay.
            if (relayReferences.TryGetValue(relay, out HashSet<string> references))
            {
                // Add returns false for a group already expanded for this position, so a group
                // that refers back to itself, directly or through another group, ends the
                // recursion instead of looping.
                if (groupsSeen.Add(relay))
                {
                    foreach (string reference in references)
                    {
                        SetRelayState(reference, position, relayReferences, states, groupsSeen);
                    }
                }
            }
            else
            {
                states[relay] = position;
            }
        }

        #endregion

        #region Editing

        // The cells of the relay columns are read-only: a click shows the position menu below the cell instead of the
        // grid's own combo box editing, which Mono does not support (it clears the value and ends the edit).
        private void relayConfigurationsDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks and clicks on the name or result column are filtered out in
            // ShowPositionMenu.
            ShowPositionMenu(e.RowIndex, e.ColumnIndex);
        }

        private void relayConfigurationsDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridViewCell cell = relayConfigurationsDataGridView.CurrentCell;
            // F4 and Space open the menu from the keyboard; Handled keeps the grid from also
            // acting on the key.
            if (cell != null && (e.KeyCode == Keys.F4 || e.KeyCode == Keys.Space))
            {
                ShowPositionMenu(cell.RowIndex, cell.ColumnIndex);
                e.Handled = true;
            }
        }

        private void ShowPositionMenu(int rowIndex, int columnIndex)
        {
            // Only relay columns pass: with K1, K2 and RG1, columns 1 to 3, while the header row
            // (-1), name column 0 and result column 4 return early.
            if (rowIndex < 0 || columnIndex < 1 || columnIndex > mRelayNames.Count)
                return;

            mPositionMenuRowIndex = rowIndex;
            mPositionMenuColumnIndex = columnIndex;
            // A non-string value yields null, and then no item is checked.
            string position = relayConfigurationsDataGridView.Rows[rowIndex].Cells[columnIndex].Value as string;
            foreach (ToolStripMenuItem item in positionContextMenuStrip.Items)
            {
                item.Checked = item.Text == position;
            }
            Rectangle cellBounds = relayConfigurationsDataGridView.GetCellDisplayRectangle(columnIndex, rowIndex, false);
            // The point is in grid coordinates at the cell's bottom-left corner, so the menu opens
            // just below the cell.
            positionContextMenuStrip.Show(relayConfigurationsDataGridView, new Point(cellBounds.Left, cellBounds.Bottom));
        }

        private void positionMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the cell remembered when the menu opened, not the current cell, which may have
            // moved since.
            XmlNode configuration = (XmlNode)relayConfigurationsDataGridView.Rows[mPositionMenuRowIndex].Tag;
            // Subtracting one turns the grid column back into an index into mRelayNames.
            SetRelayPosition(configuration, mRelayNames[mPositionMenuColumnIndex - 1], ((ToolStripMenuItem)sender).Text);
        }

        /// <summary>
        /// Gives the relay the position in the configuration as one undo step: the position of its RelayPosition children,
        /// or a new RelayPosition at the end, or, for DefaultRelayPosition, none.
        /// </summary>
        private void SetRelayPosition(XmlNode configuration, string relay, string position)
        {
            // Picking the position already shown makes no edit, so no empty undo step is recorded.
            if (position == GetRelayPosition(configuration, relay))
                return;

            NodeFields field = mAllConfigurations ? NodeFields.RelayConfigurations : NodeFields.RelayConfiguration;
            mNodeEditor.ApplyEdit(field, EditType.Normal, () =>
            {
                // The matching nodes are collected into a list before any are removed, so removing
                // does not disturb the iteration over ChildNodes.
                List<XmlNode> relayPositions = GetRelayPositionNodes(configuration, relay);
                if (position == NodeEditorConstants.DefaultRelayPosition)
                {
                    // Every RelayPosition for the relay is removed, duplicates included, so the
                    // relay falls back to DefaultRelayPosition.
                    foreach (XmlNode relayPosition in relayPositions)
                    {
                        configuration.RemoveChild(relayPosition);
                    }
                }
                else if (relayPositions.Count == 0)
                {
                    XmlDocument document = configuration.OwnerDocument;
                    // The element is created in the document element's namespace, so it matches
                    // its siblings rather than landing in no namespace.
                    XmlElement relayPosition = document.CreateElement(PinMapXmlNodes.RelayPosition, document.DocumentElement.NamespaceURI);
                    relayPosition.SetAttribute(PinMapXmlAttributes.relay, relay);
                    relayPosition.SetAttribute(PinMapXmlAttributes.positionOfRelay, position);
                    // Goes before the first InsertHereNode child; with none, FirstOrDefault gives
                    // null, and InsertBefore with a null reference appends at the end.
                    configuration.InsertBefore(relayPosition, configuration.ChildNodes.OfType<InsertHereNode>().FirstOrDefault());
                }
                else
                {
                    // Every duplicate is updated, so the last one, which GetRelayPosition reads,
                    // holds the new position.
                    foreach (XmlElement relayPosition in relayPositions)
                    {
                        relayPosition.SetAttribute(PinMapXmlAttributes.positionOfRelay, position);
                    }
                }
            });
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid starts with only the name and result columns, and CreateRelayColumns adds relay
        /// columns between them; all three menu items share positionMenuItem_Click, which tells
        /// them apart by Text.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            relayConfigurationsDataGridView = new DataGridView();
            nameColumn = new DataGridViewTextBoxColumn();
            resultColumn = new DataGridViewTextBoxColumn();
            positionContextMenuStrip = new ContextMenuStrip(components);
            noActionMenuItem = new ToolStripMenuItem();
            openMenuItem = new ToolStripMenuItem();
            closedMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)relayConfigurationsDataGridView).BeginInit();
            positionContextMenuStrip.SuspendLayout();
            SuspendLayout();
            //
            // relayConfigurationsDataGridView
            //
            relayConfigurationsDataGridView.AllowUserToAddRows = false;
            relayConfigurationsDataGridView.AllowUserToDeleteRows = false;
            relayConfigurationsDataGridView.AllowUserToResizeRows = false;
            relayConfigurationsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            relayConfigurationsDataGridView.Columns.AddRange(new DataGridViewColumn[] { nameColumn, resultColumn });
            relayConfigurationsDataGridView.Dock = DockStyle.Fill;
            relayConfigurationsDataGridView.Location = new Point(0, 0);
            relayConfigurationsDataGridView.Name = "relayConfigurationsDataGridView";
            relayConfigurationsDataGridView.RowHeadersVisible = false;
            relayConfigurationsDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            relayConfigurationsDataGridView.Size = new Size(715, 337);
            relayConfigurationsDataGridView.TabIndex = 0;
            relayConfigurationsDataGridView.CellClick += new DataGridViewCellEventHandler(relayConfigurationsDataGridView_CellClick);
            relayConfigurationsDataGridView.KeyDown += new KeyEventHandler(relayConfigurationsDataGridView_KeyDown);
            //
            // nameColumn
            //
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            nameColumn.Frozen = true;
            nameColumn.HeaderText = LocalizedStrings.RelayConfiguration;
            nameColumn.MinimumWidth = NodeEditorConstants.MinimumRelayConfigurationColumnWidth;
            nameColumn.Name = "nameColumn";
            nameColumn.ReadOnly = true;
            nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // resultColumn
            //
            resultColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resultColumn.HeaderText = NodeEditorConstants.RelayResultColumnName;
            resultColumn.MinimumWidth = NodeEditorConstants.MinimumRelayConfigurationColumnWidth;
            resultColumn.Name = NodeEditorConstants.RelayResultColumnName;
            resultColumn.ReadOnly = true;
            resultColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // positionContextMenuStrip
            //
            positionContextMenuStrip.Items.AddRange(new ToolStripItem[] { noActionMenuItem, openMenuItem, closedMenuItem });
            positionContextMenuStrip.Name = "positionContextMenuStrip";
            //
            // noActionMenuItem
            //
            noActionMenuItem.Name = "noActionMenuItem";
            noActionMenuItem.Text = NodeEditorConstants.DefaultRelayPosition;
            noActionMenuItem.Click += new EventHandler(positionMenuItem_Click);
            //
            // openMenuItem
            //
            openMenuItem.Name = "openMenuItem";
            openMenuItem.Text = RelayState.Open.ToString();
            openMenuItem.Click += new EventHandler(positionMenuItem_Click);
            //
            // closedMenuItem
            //
            closedMenuItem.Name = "closedMenuItem";
            closedMenuItem.Text = RelayState.Closed.ToString();
            closedMenuItem.Click += new EventHandler(positionMenuItem_Click);
            //
            // RelayConfigurationsEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(relayConfigurationsDataGridView);
            Name = "RelayConfigurationsEditor";
            Size = new Size(715, 337);
            ((ISupportInitialize)relayConfigurationsDataGridView).EndInit();
            positionContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
