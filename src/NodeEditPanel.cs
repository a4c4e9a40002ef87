/*
 * Lays out a two-column table of field rows for the node editor it is given, and sends the user's
 * edits back to that editor. Populate rebuilds the rows only when the list of shown fields changes
 * or no rows exist yet. It then refreshes each control's value from the editor. mFields and
 * mFieldControls are filled together, so every shown field has exactly one control. Text boxes and
 * drop-down lists commit on Enter or when they lose focus, and drop-down lists also commit on a
 * chosen item. The specialized editors receive the node editor through their own Populate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The default edit panel of a node: its insertion buttons and a row per shown field, a label and a text box,
    /// or a drop-down list where the field has possible values, or the field's own control.
    /// </summary>
    class NodeEditPanel : UserControl
    {
        #region Fields

        /// <summary>
        /// The editor most recently passed to Populate. The commit and button handlers read this
        /// field when they run, so rows kept from an earlier call act on the current editor.
        /// </summary>
        private NodeEditor mNodeEditor;
        /// <summary>
        /// Fields in the order their rows were made. Populate compares this list with the editor's
        /// shown fields to decide whether the existing rows can be reused.
        /// </summary>
        private readonly List<NodeFields> mFields = new List<NodeFields>();
        private readonly Dictionary<NodeFields, Control> mFieldControls = new Dictionary<NodeFields, Control>();
        /// <summary>
        /// Stays null until the first CreateRows. Populate also checks it because an editor with no
        /// fields gives two equal empty lists, which alone would never create the rows.
        /// </summary>
        private InsertionButtonsControl mInsertionButtons;
        private TableLayoutPanel tableLayoutPanel;

        #endregion

        public NodeEditPanel()
        {
            InitializeComponent();
        }

        #region Populate

        /// <summary>
        /// Shows the fields of the node editor. Where the editor shows the same fields as before,
        /// the controls stay and only their values are updated.
        /// </summary>
        internal void Populate(NodeEditor nodeEditor)
        {
            mNodeEditor = nodeEditor;
            List<NodeFields> fields = nodeEditor.ShownFields.ToList();
            if (!fields.SequenceEqual(mFields) || mInsertionButtons == null)
            {
                CreateRows(fields);
            }
            foreach (NodeFields field in mFields)
            {
                // The indexer cannot miss, because CreateRows adds each field to mFields and
                // mFieldControls at the same time.
                UpdateFieldControl(field, mFieldControls[field]);
            }
        }

        private void CreateRows(List<NodeFields> fields)
        {
            tableLayoutPanel.SuspendLayout();
            // Read before the old controls are disposed, because disposing a focused control moves
            // focus away and ContainsFocus would then be false.
            bool panelHadFocus = ContainsFocus;
            // The controls are copied to a list first, so the Controls collection is not
            // enumerated while disposal changes it.
            foreach (Control control in tableLayoutPanel.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }
            tableLayoutPanel.Controls.Clear();
            // RowStyles is cleared so row indices restart at 0, because AddRow and AddSpanningRow
            // take the next row index from RowStyles.Count.
            tableLayoutPanel.RowStyles.Clear();
            mFields.Clear();
            mFieldControls.Clear();

            // The buttons click the items of this menu, which lives until the rows are made again.
            mInsertionButtons = new InsertionButtonsControl { Dock = DockStyle.Top };
            Translator.TranslateControlsText(mInsertionButtons);
            mInsertionButtons.Populate(mNodeEditor.GetInsertionMenuItems("NodeEditPanel:CreateRows"));
            // When hidden, the buttons still take row 0, so field rows always start at row 1.
            mInsertionButtons.Visible = mNodeEditor.GetInsertChildNodeDisplayText != null;
            // With no label and fillsPanel false, AddRow gives the buttons an auto-sized row
            // spanning both columns.
            AddRow(null, mInsertionButtons, false);

            foreach (NodeFields field in fields)
            {
                Control control = CreateFieldControl(field);
                // Any control other than a text box, drop-down list or button, such as the relay
                // or resource editors, gets its label on a full-width row and a 300-pixel row of
                // its own beneath it.
                bool fillsPanel = !(control is TextBox || control is ComboBox || control is Button);
                Label label = new Label
                {
                    AutoSize = true,
                    Anchor = AnchorStyles.Left | AnchorStyles.Top,
                    Margin = new Padding(3, 6, 3, 3),
                    Text = TextLocalizer.GetLocalizedStringFromPropertyName(field.ToString())
                };
                AddRow(label, control, fillsPanel);
                mFields.Add(field);
                mFieldControls[field] = control;
            }
            // A final 100% row takes up the leftover height, so the auto-sized rows stay packed at
            // the top.
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            tableLayoutPanel.ResumeLayout(true);
            if (panelHadFocus)
            {
                // Keys keep reaching the editor when the focused control was in the rows made before.
                Focus();
            }
        }

        private void AddRow(Label label, Control control, bool fillsPanel)
        {
            // Example: a text box with a label shares one auto-sized row, with the label in column
            // 0 and the text box in column 1 stretched to the right edge.
            if (label != null && !fillsPanel)
            {
                int row = tableLayoutPanel.RowStyles.Count;
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                control.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                tableLayoutPanel.Controls.Add(label, 0, row);
                tableLayoutPanel.Controls.Add(control, 1, row);
                return;
            }
            if (label != null)
            {
                AddSpanningRow(label, new RowStyle(SizeType.AutoSize));
            }
            control.Dock = DockStyle.Fill;
            // Rows that fill the panel get a fixed 300-pixel height. Other spanning rows, such as
            // the insertion buttons, size to their content.
            AddSpanningRow(control, fillsPanel ? new RowStyle(SizeType.Absolute, 300) : new RowStyle(SizeType.AutoSize));
        }

        private void AddSpanningRow(Control control, RowStyle style)
        {
            tableLayoutPanel.RowStyles.Add(style);
            // Count - 1 is the row whose style was just added, so each control lands on its own
            // new row.
            tableLayoutPanel.Controls.Add(control, 0, tableLayoutPanel.RowStyles.Count - 1);
            tableLayoutPanel.SetColumnSpan(control, 2);
        }

        #endregion

        #region Field controls

        private Control CreateFieldControl(NodeFields field)
        {
            switch (field)
            {
                case NodeFields.Comment:
                    return CreateTextBox(field, true, false);
                case NodeFields.SiteNumberIndicator:
                case NodeFields.Category:
                case NodeFields.Subcategory:
                    // These fields are read-only, so CreateTextBox attaches no commit handlers to
                    // them.
                    return CreateTextBox(field, false, true);
                case NodeFields.RelayGroup:
                case NodeFields.PinGroup:
                    RelayGroupEditor groupEditor = new RelayGroupEditor(field == NodeFields.PinGroup);
                    Translator.TranslateControlsText(groupEditor);
                    return groupEditor;
                case NodeFields.RelayConfigurations:
                case NodeFields.RelayConfiguration:
                    return new RelayConfigurationsEditor();
                case NodeFields.ChannelGroups:
                    return new ChannelGroupsEditor();
                case NodeFields.ModelBasedInstrumentResources:
                    ModelBasedInstrumentResourcesEditor resourcesEditor = new ModelBasedInstrumentResourcesEditor();
                    // ResizeControls runs on every resize as well as after each Populate, so the
                    // editor's inner layout follows the panel's 300-pixel row.
                    resourcesEditor.Resize += (o, args) => resourcesEditor.ResizeControls();
                    return resourcesEditor;
                case NodeFields.DCPowerUpgradeToChannelExpansion:
                    Button upgradeButton = new Button { AutoSize = true, Text = LocalizedStrings.UpgradeToChannelGroups };
                    upgradeButton.Click += (o, args) =>
                    {
                        NIDCPowerInstrumentNodeEditor dcPowerEditor = (NIDCPowerInstrumentNodeEditor)mNodeEditor;
                        // The field, EditType.Normal and the editor's conversion method are all
                        // passed to ApplyEdit, which runs the conversion.
                        dcPowerEditor.ApplyEdit(field, EditType.Normal, dcPowerEditor.ChangeFromLegacyToChannelGroupedDCPowerInstrument);
                    };
                    return upgradeButton;
            }
            // The instrument type selector always gets a drop-down list. Any other field gets one
            // only when the editor offers possible values; otherwise it falls through to a plain
            // text box.
            if (field == NodeFields.InstrumentTypeSelector || mNodeEditor.GetPossibleDisplayValues(field, false) != null)
            {
                ComboBox comboBox = new ComboBox
                {
                    DropDownStyle = field == NodeFields.InstrumentTypeSelector ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown
                };
                comboBox.SelectionChangeCommitted += (o, args) => Commit(field, comboBox, (string)comboBox.SelectedItem);
                comboBox.KeyDown += (o, args) => { if (args.KeyCode == Keys.Enter) Commit(field, comboBox, comboBox.Text); };
                comboBox.Leave += (o, args) => Commit(field, comboBox, comboBox.Text);
                return comboBox;
            }
            return CreateTextBox(field, false, false);
        }

        private TextBox CreateTextBox(NodeFields field, bool multiline, bool readOnly)
        {
            TextBox textBox = new TextBox { Multiline = multiline, ReadOnly = readOnly };
            if (multiline)
            {
                textBox.Height = 100;
                textBox.ScrollBars = ScrollBars.Vertical;
                textBox.AcceptsReturn = true;
            }
            if (!readOnly)
            {
                // Enter commits only in single-line boxes. In the multiline comment box, Enter
                // inserts a line break (AcceptsReturn), and the text is committed on Leave.
                textBox.KeyDown += (o, args) => { if (args.KeyCode == Keys.Enter && !multiline) Commit(field, textBox, textBox.Text); };
                textBox.Leave += (o, args) => Commit(field, textBox, textBox.Text);
            }
            return textBox;
        }

        private void Commit(NodeFields field, Control control, string value)
        {
            // Commit skips a value equal to the editor's current display value, so repeated Enter
            // and Leave events on unchanged text do nothing. It also skips disposed controls,
            // because Leave can fire while CreateRows is disposing the old rows.
            if (value != null && value != mNodeEditor.GetFieldDisplayValue(field) && !control.IsDisposed && !Disposing)
            {
                mNodeEditor.SetFieldValue(control, field, value, false);
            }
        }

        private void UpdateFieldControl(NodeFields field, Control control)
        {
            // Buttons match no case, so they are never refreshed here.
            switch (control)
            {
                case RelayGroupEditor relayGroupEditor:
                    relayGroupEditor.Populate(mNodeEditor);
                    break;
                case RelayConfigurationsEditor relayConfigurationsEditor:
                    // The second argument is true for the RelayConfigurations field and false for
                    // RelayConfiguration.
                    relayConfigurationsEditor.Populate(mNodeEditor, field == NodeFields.RelayConfigurations);
                    break;
                case ChannelGroupsEditor channelGroupsEditor:
                    channelGroupsEditor.Populate(mNodeEditor);
                    break;
                case ModelBasedInstrumentResourcesEditor resourcesEditor:
                    resourcesEditor.Populate(mNodeEditor);
                    resourcesEditor.ResizeControls();
                    break;
                case ComboBox comboBox:
                    comboBox.Items.Clear();
                    comboBox.Items.AddRange(mNodeEditor.GetPossibleDisplayValues(field, false).ToArray<object>());
                    // Text is set after the list has been refilled, so the field's value shows
                    // even when it is not one of the items.
                    comboBox.Text = mNodeEditor.GetFieldDisplayValue(field);
                    break;
                case TextBox textBox:
                    textBox.Text = mNodeEditor.GetFieldDisplayValue(field);
                    break;
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// The first column auto-sizes to the widest label and the second takes the remaining
        /// width. AutoScroll lets tall content scroll.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.SuspendLayout();
            //
            // tableLayoutPanel
            //
            this.tableLayoutPanel.AutoScroll = true;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Size = new Size(400, 400);
            this.tableLayoutPanel.TabIndex = 0;
            //
            // NodeEditPanel
            //
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "NodeEditPanel";
            this.Size = new Size(400, 400);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
