using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The edit panel of the Connections section: a grid with a row per DUT pin and per system pin, and an instrument
    /// column and a channel column for each site. Setting both cells of a pair writes the Connection of the pin and
    /// site (the SystemConnection of a system pin, which uses the first pair); clearing one removes it.
    /// Other kinds of connections are not shown and stay as they are.
    /// </summary>
    class ConnectionsEditor : UserControl
    {
        #region Fields

        private readonly ConnectionsNodeEditor mNodeEditor;

        // The site number of each column pair; -1 for the only pair of a file without sites, used by system pins alone
        private readonly List<int> mSites = new List<int>();

        // The instruments of the file by name, and the channels of those asked for
        private readonly Dictionary<string, XmlNode> mInstruments = new Dictionary<string, XmlNode>();
        private readonly Dictionary<string, List<string>> mChannelsByInstrument = new Dictionary<string, List<string>>();
        private List<string> mInstrumentNames = new List<string>();

        // True while the grid is filled from the document: its cell changes are not edits
        private bool mPopulating;

        private IContainer components = null;
        private DataGridView mConnectionsGridView;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionsEditor"/> class and shows the connections.
        /// </summary>
        /// <param name="nodeEditor">The editor of the Connections node</param>
        internal ConnectionsEditor(ConnectionsNodeEditor nodeEditor)
        {
            mNodeEditor = nodeEditor;
            InitializeComponent();
            Populate();
        }

        #endregion

        #region Populate

        /// <summary>
        /// Shows the connections of the document as they are now. The rows and columns are made again only when the
        /// pins or sites changed; the current cell stays.
        /// </summary>
        internal void Populate()
        {
            XmlNode connectionsNode = mNodeEditor.Node;
            IPinMapEditingModel model = mNodeEditor.IFileEditingController.IPinMapEditingModel;

            mInstruments.Clear();
            mChannelsByInstrument.Clear();
            foreach (XmlNode instrument in connectionsNode.OwnerDocument.SelectNodes("/*/*[local-name()='Instruments']/*"))
            {
                string name = PinMapEditingModel.GetAttributeValueOrEmptyString(instrument, PinMapXmlAttributes.name);
                if (PinMapXmlNodes.IsInstrument(instrument.LocalName) && !mInstruments.ContainsKey(name))
                {
                    mInstruments[name] = instrument;
                }
            }
            mInstrumentNames = mInstruments.Keys.ToList();

            List<int> sites = new List<int>();
            foreach (XmlNode site in connectionsNode.OwnerDocument.SelectNodes("/*/*[local-name()='Sites']/*[local-name()='Site']"))
            {
                if (int.TryParse(PinMapEditingModel.GetAttributeValueOrEmptyString(site, PinMapXmlAttributes.siteNumber), out int siteNumber))
                {
                    sites.Add(siteNumber);
                }
            }
            if (sites.Count == 0)
            {
                sites.Add(-1);
            }

            List<KeyValuePair<string, string>> pins = new List<KeyValuePair<string, string>>();
            foreach (string pin in model.DUTPins.Where(name => name.Length > 0).Distinct())
            {
                pins.Add(new KeyValuePair<string, string>(pin, PinMapXmlNodes.Connection));
            }
            foreach (string pin in model.SystemPins.Where(name => name.Length > 0).Distinct())
            {
                pins.Add(new KeyValuePair<string, string>(pin, PinMapXmlNodes.SystemConnection));
            }

            mPopulating = true;
            try
            {
                if (!sites.SequenceEqual(mSites) || !pins.SequenceEqual(GetRowPins()))
                {
                    CreateRowsAndColumns(sites, pins);
                }
                ShowConnections();
            }
            finally
            {
                mPopulating = false;
            }
        }

        private IEnumerable<KeyValuePair<string, string>> GetRowPins()
        {
            return mConnectionsGridView.Rows.Cast<DataGridViewRow>()
                .Select(row => new KeyValuePair<string, string>((string)row.Cells[0].Value, (string)row.Tag));
        }

        private void CreateRowsAndColumns(List<int> sites, List<KeyValuePair<string, string>> pins)
        {
            DataGridViewCell currentCell = mConnectionsGridView.CurrentCell;
            string currentPin = currentCell == null ? null : (string)currentCell.OwningRow.Cells[0].Value;
            int currentColumnIndex = currentCell == null ? 0 : currentCell.ColumnIndex;
            int firstDisplayedRowIndex = mConnectionsGridView.FirstDisplayedScrollingRowIndex;

            mConnectionsGridView.CurrentCell = null;
            mConnectionsGridView.Rows.Clear();
            if (!sites.SequenceEqual(mSites))
            {
                mConnectionsGridView.Columns.Clear();
                mConnectionsGridView.Columns.Add(CreatePinColumn());
                foreach (int site in sites)
                {
                    mConnectionsGridView.Columns.Add(CreateConnectionColumn(ColumnTypes.Instrument, site));
                    mConnectionsGridView.Columns.Add(CreateConnectionColumn(ColumnTypes.Channel, site));
                }
                mSites.Clear();
                mSites.AddRange(sites);
            }

            if (pins.Count > 0)
            {
                mConnectionsGridView.Rows.Add(pins.Count);
            }
            for (int rowIndex = 0; rowIndex < pins.Count; rowIndex++)
            {
                DataGridViewRow row = mConnectionsGridView.Rows[rowIndex];
                row.Tag = pins[rowIndex].Value;
                row.Cells[0].Value = pins[rowIndex].Key;
                for (int pairIndex = 0; pairIndex < mSites.Count; pairIndex++)
                {
                    if (!IsPairUsed(row, pairIndex))
                    {
                        SetReadOnly(row.Cells[1 + 2 * pairIndex]);
                        SetReadOnly(row.Cells[2 + 2 * pairIndex]);
                    }
                }
            }

            int pinRowIndex = pins.FindIndex(pin => pin.Key == currentPin);
            if (pinRowIndex >= 0 && currentColumnIndex < mConnectionsGridView.ColumnCount)
            {
                mConnectionsGridView.CurrentCell = mConnectionsGridView.Rows[pinRowIndex].Cells[currentColumnIndex];
            }
            if (firstDisplayedRowIndex >= 0 && firstDisplayedRowIndex < pins.Count)
            {
                mConnectionsGridView.FirstDisplayedScrollingRowIndex = firstDisplayedRowIndex;
            }
        }

        /// <summary>Gets whether a row has a pair: a system pin uses the first one; a DUT pin has none in a file without sites.</summary>
        private bool IsPairUsed(DataGridViewRow row, int pairIndex)
        {
            return (string)row.Tag == PinMapXmlNodes.SystemConnection ? pairIndex == 0 : mSites[pairIndex] >= 0;
        }

        private static DataGridViewColumn CreatePinColumn()
        {
            return new DataGridViewCustomTextBoxColumn
            {
                HeaderText = LocalizedStrings.ConnectionsPinColumn,
                Tag = new ColumnIdentifier(ColumnTypes.Pin, -1),
                ReadOnly = true,
                Frozen = true,
                ValueType = typeof(string),
                SortMode = DataGridViewColumnSortMode.NotSortable,
                Width = 120
            };
        }

        private static DataGridViewColumn CreateConnectionColumn(ColumnTypes columnType, int site)
        {
            bool instrument = columnType == ColumnTypes.Instrument;
            string header;
            if (site < 0)
            {
                header = instrument ? LocalizedStrings.Instrument : LocalizedStrings.Channel;
            }
            else
            {
                header = string.Format(CultureInfo.CurrentCulture,
                    instrument ? LocalizedStrings.ConnectionsSiteInstrumentColumn : LocalizedStrings.ConnectionsSiteChannelColumn, site);
            }
            return new DataGridViewCustomComboBoxColumn
            {
                HeaderText = header,
                Tag = new ColumnIdentifier(columnType, site),
                ValuesMustBeInComboBoxItems = instrument,
                ValueType = typeof(string),
                SortMode = DataGridViewColumnSortMode.NotSortable,
                Width = instrument ? 120 : 90
            };
        }

        private static void SetReadOnly(DataGridViewCell cell)
        {
            cell.ReadOnly = true;
            ((DataGridViewComboBoxCell)cell).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        }

        /// <summary>
        /// Shows the connection of each pin and site, with the channels of its instrument. A pair without connection
        /// keeps a cell that is set alone, until the other one is set.
        /// </summary>
        private void ShowConnections()
        {
            Dictionary<string, XmlNode> connections = GetConnections();
            foreach (DataGridViewRow row in mConnectionsGridView.Rows)
            {
                for (int pairIndex = 0; pairIndex < mSites.Count; pairIndex++)
                {
                    if (!IsPairUsed(row, pairIndex))
                    {
                        continue;
                    }
                    DataGridViewComboBoxCell instrumentCell = (DataGridViewComboBoxCell)row.Cells[1 + 2 * pairIndex];
                    DataGridViewComboBoxCell channelCell = (DataGridViewComboBoxCell)row.Cells[2 + 2 * pairIndex];
                    SetItems(instrumentCell, mInstrumentNames);
                    if (connections.TryGetValue(GetConnectionKey(instrumentCell), out XmlNode connection))
                    {
                        SetValue(instrumentCell, PinMapEditingModel.GetAttributeValueOrEmptyString(connection, PinMapXmlAttributes.instrument));
                        SetValue(channelCell, PinMapEditingModel.GetAttributeValueOrEmptyString(connection, PinMapXmlAttributes.channel));
                        if (GetSiteNumbers(connection).Contains(","))
                        {
                            // A connection of several sites is edited in the tree
                            SetReadOnly(instrumentCell);
                            SetReadOnly(channelCell);
                        }
                    }
                    else if (GetText(instrumentCell).Length > 0 && GetText(channelCell).Length > 0)
                    {
                        SetValue(instrumentCell, string.Empty);
                        SetValue(channelCell, string.Empty);
                    }
                    SetItems(channelCell, GetChannels(GetText(instrumentCell)));
                }
            }
        }

        private static void SetValue(DataGridViewCell cell, string value)
        {
            if (GetText(cell) != value)
            {
                cell.Value = value.Length == 0 ? null : value;
            }
        }

        private static void SetItems(DataGridViewComboBoxCell cell, List<string> items)
        {
            if (!cell.Items.Cast<object>().SequenceEqual(items))
            {
                cell.Items.Clear();
                cell.Items.AddRange(items.ToArray<object>());
                cell.DataGridView.InvalidateCell(cell);
            }
        }

        private static string GetText(DataGridViewCell cell)
        {
            return cell.Value as string ?? string.Empty;
        }

        #endregion

        #region Document

        private static string GetSiteNumbers(XmlNode connection)
        {
            return PinMapXmlFileReader.StripWhiteSpaceFromConcatenatedSiteNumberString(
                PinMapEditingModel.GetAttributeValueOrEmptyString(connection, PinMapXmlAttributes.siteNumber));
        }

        /// <summary>
        /// Gets the Connection and SystemConnection elements by their key (see GetConnectionKey); a Connection of
        /// several sites is found under each of them. The first element of a key is the one the grid shows and edits.
        /// </summary>
        private Dictionary<string, XmlNode> GetConnections()
        {
            Dictionary<string, XmlNode> connections = new Dictionary<string, XmlNode>();
            foreach (XmlNode connection in mNodeEditor.Node.ChildNodes)
            {
                string pin = PinMapEditingModel.GetAttributeValueOrEmptyString(connection, PinMapXmlAttributes.pin);
                string[] sites;
                if (connection.LocalName == PinMapXmlNodes.Connection)
                {
                    sites = GetSiteNumbers(connection).Split(',');
                }
                else if (connection.LocalName == PinMapXmlNodes.SystemConnection)
                {
                    sites = new[] { string.Empty };
                }
                else
                {
                    continue;
                }
                foreach (string site in sites)
                {
                    string key = connection.LocalName + "\n" + pin + "\n" + site;
                    if (!connections.ContainsKey(key))
                    {
                        connections[key] = connection;
                    }
                }
            }
            return connections;
        }

        /// <summary>Gets the key of the connection of the row and site of an instrument cell.</summary>
        private static string GetConnectionKey(DataGridViewCell instrumentCell)
        {
            string elementName = (string)instrumentCell.OwningRow.Tag;
            string pin = (string)instrumentCell.OwningRow.Cells[0].Value;
            string site = elementName == PinMapXmlNodes.SystemConnection
                ? string.Empty
                : ((ColumnIdentifier)instrumentCell.OwningColumn.Tag).Site.ToString(CultureInfo.InvariantCulture);
            return elementName + "\n" + pin + "\n" + site;
        }

        /// <summary>
        /// Gets the channels of an instrument: 0 to numberOfChannels - 1, then the ids of its Channel elements and
        /// of the Channel elements of its channel groups.
        /// </summary>
        private List<string> GetChannels(string instrumentName)
        {
            if (!mChannelsByInstrument.TryGetValue(instrumentName, out List<string> channels))
            {
                channels = new List<string>();
                if (mInstruments.TryGetValue(instrumentName, out XmlNode instrument))
                {
                    int.TryParse(PinMapEditingModel.GetAttributeValueOrEmptyString(instrument, PinMapXmlAttributes.numberOfChannels), out int channelCount);
                    for (int channel = 0; channel < channelCount; channel++)
                    {
                        channels.Add(channel.ToString(CultureInfo.InvariantCulture));
                    }
                    foreach (XmlNode child in instrument.ChildNodes)
                    {
                        if (child.LocalName == PinMapXmlNodes.Channel)
                        {
                            channels.Add(PinMapEditingModel.GetAttributeValueOrEmptyString(child, PinMapXmlAttributes.id));
                        }
                        else if (child.LocalName == PinMapXmlNodes.ChannelGroup)
                        {
                            foreach (XmlNode groupChild in child.ChildNodes)
                            {
                                if (groupChild.LocalName == PinMapXmlNodes.Channel)
                                {
                                    channels.Add(PinMapEditingModel.GetAttributeValueOrEmptyString(groupChild, PinMapXmlAttributes.id));
                                }
                            }
                        }
                    }
                }
                channels = channels.Where(channel => channel.Length > 0).Distinct().ToList();
                mChannelsByInstrument[instrumentName] = channels;
            }
            return channels;
        }

        /// <summary>
        /// Writes the connections of the pairs of the instrument cells as one undo step: a pair with both cells set
        /// makes or updates its connection, a pair with an empty cell removes it. Nothing changed, no undo step.
        /// </summary>
        private void WriteConnections(IEnumerable<DataGridViewCell> instrumentCells)
        {
            XmlNode connectionsNode = mNodeEditor.Node;
            Dictionary<string, XmlNode> connections = GetConnections();
            List<Action> changes = new List<Action>();
            foreach (DataGridViewCell instrumentCell in instrumentCells)
            {
                if (instrumentCell.DataGridView == null)
                {
                    continue;
                }
                string instrument = GetText(instrumentCell);
                string channel = GetText(instrumentCell.OwningRow.Cells[instrumentCell.ColumnIndex + 1]);
                connections.TryGetValue(GetConnectionKey(instrumentCell), out XmlNode connection);
                if (instrument.Length == 0 || channel.Length == 0)
                {
                    if (connection != null)
                    {
                        changes.Add(() => connectionsNode.RemoveChild(connection));
                    }
                }
                else if (connection == null)
                {
                    string elementName = (string)instrumentCell.OwningRow.Tag;
                    string pin = (string)instrumentCell.OwningRow.Cells[0].Value;
                    int site = ((ColumnIdentifier)instrumentCell.OwningColumn.Tag).Site;
                    changes.Add(() => AddConnection(elementName, pin, site, instrument, channel));
                }
                else if (PinMapEditingModel.GetAttributeValueOrEmptyString(connection, PinMapXmlAttributes.instrument) != instrument
                    || PinMapEditingModel.GetAttributeValueOrEmptyString(connection, PinMapXmlAttributes.channel) != channel)
                {
                    changes.Add(() =>
                    {
                        ((XmlElement)connection).SetAttribute(PinMapXmlAttributes.instrument, instrument);
                        ((XmlElement)connection).SetAttribute(PinMapXmlAttributes.channel, channel);
                    });
                }
            }
            if (changes.Count > 0)
            {
                mNodeEditor.ApplyEdit(NodeFields.NotAField, EditType.Normal, () => changes.ForEach(change => change()));
            }
        }

        /// <summary>Adds a Connection (or SystemConnection) at the end of the Connections node.</summary>
        private void AddConnection(string elementName, string pin, int site, string instrument, string channel)
        {
            XmlNode connectionsNode = mNodeEditor.Node;
            XmlDocument document = connectionsNode.OwnerDocument;
            XmlElement connection = document.CreateElement(elementName, document.DocumentElement.NamespaceURI);
            connection.SetAttribute(PinMapXmlAttributes.pin, pin);
            if (elementName == PinMapXmlNodes.Connection)
            {
                connection.SetAttribute(PinMapXmlAttributes.siteNumber, site.ToString(CultureInfo.InvariantCulture));
            }
            connection.SetAttribute(PinMapXmlAttributes.instrument, instrument);
            connection.SetAttribute(PinMapXmlAttributes.channel, channel);
            XmlNode insertHere = connectionsNode.ChildNodes.Cast<XmlNode>().FirstOrDefault(child => child is InsertHereNode);
            connectionsNode.InsertBefore(connection, insertHere);
        }

        #endregion

        #region Event Handlers

        private static ColumnTypes GetColumnType(DataGridViewColumn column)
        {
            return ((ColumnIdentifier)column.Tag).ColumnType;
        }

        /// <summary>Writes the connection of the pair of an edited cell, once the grid is done with the edit.</summary>
        private void ConnectionsGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (mPopulating || e.RowIndex < 0 || e.ColumnIndex < 1)
            {
                return;
            }
            DataGridViewRow row = mConnectionsGridView.Rows[e.RowIndex];
            DataGridViewCell instrumentCell = row.Cells[e.ColumnIndex];
            if (GetColumnType(instrumentCell.OwningColumn) == ColumnTypes.Channel)
            {
                instrumentCell = row.Cells[e.ColumnIndex - 1];
            }
            else
            {
                SetItems((DataGridViewComboBoxCell)row.Cells[e.ColumnIndex + 1], GetChannels(GetText(instrumentCell)));
            }
            BeginInvoke(new Action(() => WriteConnections(new[] { instrumentCell })));
        }

        /// <summary>Lets a channel be typed, and an instrument only be chosen.</summary>
        private void ConnectionsGridViewEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is ComboBox comboBox)
            {
                comboBox.TextChanged -= ChannelComboBoxTextChanged;
                if (GetColumnType(mConnectionsGridView.CurrentCell.OwningColumn) == ColumnTypes.Channel)
                {
                    comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    comboBox.TextChanged += ChannelComboBoxTextChanged;
                    // Typing replaces the cell's text; Mono's editing control does not select it when the edit starts.
                    comboBox.SelectAll();
                }
                else
                {
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                }
            }
        }

        /// <summary>Marks the cell changed when a channel is typed, so that leaving the cell commits it.</summary>
        private void ChannelComboBoxTextChanged(object sender, EventArgs e)
        {
            if (mConnectionsGridView.IsCurrentCellInEditMode)
            {
                mConnectionsGridView.NotifyCurrentCellDirty(true);
            }
        }

        /// <summary>Clears the selected cells with Delete or Backspace, removing their connections as one undo step.</summary>
        private void ConnectionsGridViewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode != Keys.Delete && e.KeyCode != Keys.Back) || mConnectionsGridView.IsCurrentCellInEditMode)
            {
                return;
            }
            List<DataGridViewCell> instrumentCells = new List<DataGridViewCell>();
            mPopulating = true;
            try
            {
                foreach (DataGridViewCell cell in mConnectionsGridView.SelectedCells)
                {
                    if (cell.ColumnIndex < 1 || cell.ReadOnly || GetText(cell).Length == 0)
                    {
                        continue;
                    }
                    cell.Value = null;
                    DataGridViewCell instrumentCell = GetColumnType(cell.OwningColumn) == ColumnTypes.Instrument
                        ? cell
                        : cell.OwningRow.Cells[cell.ColumnIndex - 1];
                    SetItems((DataGridViewComboBoxCell)instrumentCell.OwningRow.Cells[instrumentCell.ColumnIndex + 1],
                        GetChannels(GetText(instrumentCell)));
                    instrumentCells.Add(instrumentCell);
                }
            }
            finally
            {
                mPopulating = false;
            }
            e.Handled = true;
            WriteConnections(instrumentCells.Distinct());
        }

        /// <summary>
        /// Shows read-only cells grey, and a value that is not in the cell's list red, as DataGridViewCustomComboBoxCell
        /// marks it where the grid reports such a value. The channel of an instrument without channel list (such as a
        /// DMM, an RF or a model-based instrument) is not marked.
        /// </summary>
        private void ConnectionsGridViewCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 1)
            {
                return;
            }
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)mConnectionsGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell.ReadOnly)
            {
                e.CellStyle.BackColor = SystemColors.Control;
            }
            else if (GetText(cell).Length > 0 && !cell.Items.Contains(cell.Value)
                && (cell.Items.Count > 0 || GetColumnType(cell.OwningColumn) == ColumnTypes.Instrument))
            {
                e.CellStyle.ForeColor = Color.Red;
            }
        }

        /// <summary>Keeps a value the cell cannot take from raising an error dialog.</summary>
        private void ConnectionsGridViewDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mConnectionsGridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.mConnectionsGridView)).BeginInit();
            this.SuspendLayout();
            //
            // mConnectionsGridView
            //
            this.mConnectionsGridView.AllowUserToAddRows = false;
            this.mConnectionsGridView.AllowUserToDeleteRows = false;
            this.mConnectionsGridView.AllowUserToResizeRows = false;
            this.mConnectionsGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.mConnectionsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mConnectionsGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mConnectionsGridView.Location = new System.Drawing.Point(0, 0);
            this.mConnectionsGridView.Name = "mConnectionsGridView";
            this.mConnectionsGridView.RowHeadersVisible = false;
            this.mConnectionsGridView.Size = new System.Drawing.Size(400, 400);
            this.mConnectionsGridView.TabIndex = 0;
            this.mConnectionsGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.ConnectionsGridViewCellValueChanged);
            this.mConnectionsGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.ConnectionsGridViewCellFormatting);
            this.mConnectionsGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.ConnectionsGridViewDataError);
            this.mConnectionsGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.ConnectionsGridViewEditingControlShowing);
            this.mConnectionsGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConnectionsGridViewKeyDown);
            //
            // ConnectionsEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mConnectionsGridView);
            this.Name = "ConnectionsEditor";
            this.Size = new System.Drawing.Size(400, 400);
            ((System.ComponentModel.ISupportInitialize)(this.mConnectionsGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
