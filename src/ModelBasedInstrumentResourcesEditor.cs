/*
 * Builds a scrolling panel that shows, for each child resource node of an instrument node, a
 * caption label and a two-column grid. Each grid row holds a property name and a value cell. The
 * kind of value cell is picked from the user properties the model library gives for that resource.
 * Edited values go back through the node editor only when they differ from the XML attribute.
 * Populate must run first: it parks the previous controls for later disposal, rebuilds the
 * property lookup, and stacks new controls using a running top position and tab index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Xml;

using NationalInstruments.PinMapFramework.InstrumentLibrary;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Provides a user interface for editing the properties of all the ModelBasedInstrumentResources
    /// beneath a ModelBasedInstrument.
    /// </summary>
    public class ModelBasedInstrumentResourcesEditor : UserControl
    {
        #region Layout parameters

        /// <summary>
        /// Pixel offsets for stacking controls: labels sit at x 0 and grids at x 4, and widths
        /// leave RightMargin free; with the panel at 487 wide, a grid gets 487 - 4 - 20 = 463.
        /// </summary>
        private const int LeftMarginLabel = 0;
        private const int LeftMarginTable = 4;
        private const int RightMargin = 20;
        private const int TopMargin = 4;
        private const int LabelHeight = 30;
        private const int GapBetweenControls = 10;

        #endregion

        #region Interfaces

        /// <summary>
        /// Common view over the typed value cells, so table_CellValueChanged can compare and write
        /// back any of them without knowing its kind; PropertyNode is the XML node whose value
        /// attribute the cell edits.
        /// </summary>
        private interface IPropertyCell
        {
            XmlNode PropertyNode { get; }
            string PropertyName { get; }
            string PropertyValue { get; set; }
        }

        #endregion

        #region Cells declarations

        /// <summary>
        /// Plain text value cell; the constructor is protected so the number and file cells can
        /// reuse the node and name bookkeeping.
        /// </summary>
        private class StringPropertyCell : DataGridViewTextBoxCell, IPropertyCell
        {
            public XmlNode PropertyNode { get; }
            public string PropertyName { get; }

            public string PropertyValue
            {
                get => (string)Value;
                set => Value = value;
            }

            public static StringPropertyCell Create(XmlNode node, IPropertyItem property)
            {
                return new StringPropertyCell(node, property);
            }

            protected StringPropertyCell(XmlNode node, IPropertyItem property)
            {
                PropertyNode = node;
                PropertyName = property.Name;
            }
        }

        /// <summary>
        /// Number cell for both integer and real properties; in this code it behaves like the
        /// string cell and only differs in type.
        /// </summary>
        private class NumberPropertyCell : StringPropertyCell
        {
            /// <summary>
            /// Hides the base Create so the call through this type returns a NumberPropertyCell.
            /// </summary>
            public static new NumberPropertyCell Create(XmlNode node, IPropertyItem property)
            {
                return new NumberPropertyCell(node, property);
            }

            private NumberPropertyCell(XmlNode node, IPropertyItem property) : base(node, property) { }
        }

        /// <summary>
        /// Drop-down value cell whose choices are the string forms of a bool or enum property's
        /// allowed values.
        /// </summary>
        private class ChoicePropertyCell : DataGridViewComboBoxCell, IPropertyCell
        {
            public XmlNode PropertyNode { get; }
            public string PropertyName { get; }

            public string PropertyValue
            {
                get => (string)Value;
                set => Value = value;
            }

            public static ChoicePropertyCell Create(XmlNode node, IBoolProperty property)
            {
                return Create(node, property, GetChoices(property));
            }

            public static ChoicePropertyCell Create(XmlNode node, IEnumProperty property)
            {
                return Create(node, property, GetChoices(property));
            }

            /// <summary>
            /// MaxDropDownItems must be at least 1, so an empty choice list still gets 1 instead of
            /// throwing.
            /// </summary>
            private static ChoicePropertyCell Create(XmlNode node, IPropertyItem property, string[] choices)
            {
                return new ChoicePropertyCell(node, property)
                {
                    AutoComplete = true,
                    DataSource = choices,
                    DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton,
                    FlatStyle = FlatStyle.System,
                    MaxDropDownItems = Math.Max(1, choices.Length)
                };
            }

            private ChoicePropertyCell(XmlNode node, IPropertyItem property)
            {
                PropertyNode = node;
                PropertyName = property.Name;
            }

            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                // Mono leaves a list filled from a DataSource on its first choice.
                ((ComboBox)DataGridView.EditingControl).SelectedItem = initialFormattedValue;
            }

            /// <summary>
            /// The order of BoolValueElements becomes the order shown in the drop-down list.
            /// </summary>
            private static string[] GetChoices(IBoolProperty property)
            {
                return property.BoolValueElements.Select(element => element.StringValue).ToArray();
            }

            private static string[] GetChoices(IEnumProperty property)
            {
                return property.EnumValueElements.Select(element => element.StringValue).ToArray();
            }
        }

        /// <summary>
        /// Text cell with a browse button at its right edge; the button is a real Button added to
        /// the grid's controls the first time the cell paints.
        /// </summary>
        private class FilePropertyCell : StringPropertyCell
        {
            /// <summary>
            /// mTypes and mExtensions are parallel arrays read from the same FileExtensions
            /// sequence, so index i of each describes one filter entry.
            /// </summary>
            private readonly string[] mTypes;
            private readonly string[] mExtensions;
            private readonly bool mAbsolute;

            private readonly Button mButton;

            private readonly INodeEditor mNodeEditor;

            public static FilePropertyCell Create(XmlNode node, IFileProperty property, INodeEditor nodeEditor)
            {
                return new FilePropertyCell(node, property, nodeEditor);
            }

            private FilePropertyCell(XmlNode node, IFileProperty property, INodeEditor nodeEditor) : base(node, property)
            {
                mTypes = property.FileExtensions.Select(fe => fe.Description).ToArray();
                mExtensions = property.FileExtensions.Select(fe => fe.Extension).ToArray();
                mAbsolute = property.UseAbsolutePath;
                mNodeEditor = nodeEditor;

                Image buttonImage = EmbeddedResourceLoader.LoadImage("Resources.openButton.png");

                // Button width is the image width plus 4, the same strip that Paint and
                // PositionEditingControl keep free on the right.
                mButton = new Button
                {
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    FlatStyle = FlatStyle.Flat,
                    Image = buttonImage,
                    ImageAlign = ContentAlignment.MiddleCenter,
                    Size = new Size(buttonImage.Size.Width + 4, Size.Height),
                    Text = string.Empty
                };

                // Handlers run in subscription order: the grid first sees a cell click for this
                // cell, then the file dialog opens.
                mButton.Click += button_ClickGrid;
                mButton.Click += button_Click;
                mButton.TabStop = false;
            }

            private void button_ClickGrid(object sender, EventArgs arguments)
            {
                RaiseCellClick(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
            }

            /// <summary>
            /// Used by the Alt+Down key handler; PerformClick runs the same two handlers as a mouse
            /// click.
            /// </summary>
            public void ActivateCellButton()
            {
                mButton.PerformClick();
            }

            /// <summary>
            /// Makes this the only selected and current cell before the dialog opens. On OK it
            /// stores either the absolute path or one made relative to the pin map, depending on
            /// the property. Setting the value raises the grid's CellValueChanged, which writes it
            /// to the model. On cancel the value is left unchanged.
            /// </summary>
            private void button_Click(object sender, EventArgs arguments)
            {
                DataGridView.ClearSelection();
                DataGridView.CurrentCell = this;
                Selected = true;

                if (TryGetAbsolutePath(out string path))
                {
                    PropertyValue = mAbsolute ? path : mNodeEditor.IFileEditingController.MakeAbsoluteFilePathRelativeToPinMap(path);
                }
            }

            /// <summary>
            /// Filter entries are "description|*extension" joined by "|"; two types A with .a and B
            /// with .b give "A|*.a|B|*.b". The path is assigned even when the dialog is cancelled,
            /// so callers read it only on a true result.
            /// </summary>
            private bool TryGetAbsolutePath(out string path)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    string[] filterStrings = new string[mTypes.Length];

                    for (int i = 0; i != mTypes.Length; i++)
                    {
                        filterStrings[i] = mTypes[i] + "|*" + mExtensions[i];
                    }

                    dialog.Filter = string.Join("|", filterStrings);
                    dialog.FilterIndex = 0;
                    dialog.Title = LocalizedStrings.ModelBasedInstrumentPropertyValueSelectFile;

                    DialogResult result = dialog.ShowDialog();
                    path = dialog.FileName;

                    return result == DialogResult.OK;
                }
            }

            /// <summary>
            /// Moves the error icon left by the button width so it is not hidden under the button.
            /// </summary>
            protected override Rectangle GetErrorIconBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex)
            {
                Rectangle bounds = base.GetErrorIconBounds(graphics, cellStyle, rowIndex);
                bounds.Offset(-mButton.Width, 0);

                return bounds;
            }

            /// <summary>
            /// Widens the right padding by the button strip so the text editing control stops
            /// before the button.
            /// </summary>
            public override void PositionEditingControl(bool setLocation, bool setSize, Rectangle cellBounds, Rectangle cellClip, DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
            {
                Padding padding = new Padding(
                    cellStyle.Padding.Left,
                    cellStyle.Padding.Top,
                    cellStyle.Padding.Right + mButton.Image.Size.Width + 4,
                    cellStyle.Padding.Bottom);

                cellStyle.Padding = padding;

                base.PositionEditingControl(setLocation, setSize, cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            }

            /// <summary>
            /// Splits the cell into a text area and a button strip. With a 200 wide cell and a 16
            /// wide image, the text gets 180 and the button starts at X + 180 with width 20. The
            /// button is one pixel shorter so the grid line below stays visible. The whole cell is
            /// filled with the control colour first. The button is positioned again on every paint,
            /// so it follows scrolling and column resizes.
            /// </summary>
            protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {
                Rectangle userBounds = cellBounds;
                userBounds.Width -= mButton.Image.Size.Width + 4;
                Rectangle buttonBounds = cellBounds;
                buttonBounds.X += userBounds.Width;
                buttonBounds.Width -= userBounds.Width;
                buttonBounds.Height -= 1;

                using (SolidBrush brush = new SolidBrush(Control.DefaultBackColor))
                {
                    graphics.FillRectangle(brush, cellBounds);
                }

                base.Paint(graphics, clipBounds, userBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

                if (!DataGridView.Controls.Contains(mButton))
                {
                    DataGridView.Controls.Add(mButton);
                }

                mButton.Bounds = buttonBounds;
                mButton.Invalidate();
            }
        }

        #endregion

        /// <summary>
        /// Set by Populate; the instrument node, model library and file controller are all read
        /// through it.
        /// </summary>
        private INodeEditor mNodeEditor;

        /// <summary>
        /// Labels and grids taken off the panel wait here, hidden, until the next Populate or
        /// Dispose. A grid can still be finishing an edit when Populate replaces it, so it is not
        /// disposed during that edit.
        /// </summary>
        private List<Control> mControlsToDispose = new List<Control>();

        /// <summary>
        /// Y position for the next control; each label or grid moves it down by its height plus
        /// GapBetweenControls.
        /// </summary>
        private int mNextControlTop;
        /// <summary>
        /// Restarts at 2 on each Populate and goes up by one per control, so the first label gets
        /// 2, its grid 3, the next label 4, and so on.
        /// </summary>
        private int mNextTabIndex;

        /// <summary>
        /// Maps (resource name, property name) to the property definition from the model library;
        /// AddResourceProperty uses it to choose the cell kind.
        /// </summary>
        private Dictionary<Tuple<string, string>, IPropertyItem> mModelResourceProperties;

        private IContainer components;
        private Panel mEditorPanel;

        /// <summary>
        /// Construct an instance of the ModelBasedInstrumentResourcesEditor class.
        /// </summary>
        public ModelBasedInstrumentResourcesEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Layout is suspended while the controls are rebuilt so each add does not trigger a
        /// relayout.
        /// </summary>
        internal void Populate(INodeEditor nodeEditor)
        {
            SuspendLayout();
            mEditorPanel.SuspendLayout();

            bool panelHadFocus = mEditorPanel.ContainsFocus;
            DisposeControlsOnEditorPanel();
            // Child locations in an auto-scrolling panel are relative to the scrolled view, so the
            // scroll goes back to the top before any control is placed at mNextControlTop.
            mEditorPanel.VerticalScroll.Value = mEditorPanel.VerticalScroll.Minimum;
            mNodeEditor = nodeEditor;
            mNextControlTop = TopMargin;
            mNextTabIndex = 2;
            mModelResourceProperties = new Dictionary<Tuple<string, string>, IPropertyItem>();

            // Must run before the loop, because AddResourceProperty looks up each property in the
            // dictionary it fills.
            CollectModelUserProperties();

            // Each child of the instrument node is one resource, named by its resourceOwner
            // attribute (empty if missing); its children are the property nodes.
            foreach (XmlNode resourceNode in nodeEditor.Node.ChildNodes)
            {
                string resourceName = PinMapEditingModel.GetAttributeValueOrEmptyString(resourceNode, PinMapXmlAttributes.resourceOwner);

                AddResourceLabel(resourceName);
                AddResourceTable(resourceName, resourceNode.ChildNodes);
            }

            mEditorPanel.ResumeLayout();
            mEditorPanel.PerformLayout();
            ResumeLayout();
            PerformLayout();
            if (panelHadFocus)
            {
                // Keys keep reaching the editor when the focused control was in the grids made before.
                mEditorPanel.Focus();
            }
        }

        /// <summary>
        /// Stretches every panel control to the panel's right margin; at panel width 487 a grid at
        /// left 4 gets 463 and a label at left 0 gets 467.
        /// </summary>
        internal void ResizeControls()
        {
            foreach (Control control in mEditorPanel.Controls)
            {
                control.Width = mEditorPanel.Width - RightMargin - control.Left;
            }
        }

        /// <summary>
        /// Focuses the grid named after the resource, then selects the value cell of the first row
        /// whose name matches. With no such grid nothing happens; with no such row the grid gets
        /// focus but its selection is unchanged.
        /// </summary>
        internal void ShowResourceProperty(string resource, string property)
        {
            DataGridView table = GetTableForResource(resource);

            if (table != null)
            {
                table.Select();
                table.Focus();

                DataGridViewCell cell = GetCellForPropertyValue(table, property);

                if (cell != null)
                {
                    table.ClearSelection();
                    table.CurrentCell = cell;
                    cell.Selected = true;
                }
            }
        }

        /// <summary>
        /// Disposes the controls parked by the previous call first, then empties the panel from the
        /// front and parks each removed control.
        /// </summary>
        private void DisposeControlsOnEditorPanel()
        {
            DisposeAnyRemainingControls();

            while (mEditorPanel.Controls.Count != 0)
            {
                Control control = mEditorPanel.Controls[0];
                mEditorPanel.Controls.RemoveAt(0);
                // Under Mono, a grid whose edit made the grids again takes the focus back when the edit ends.
                control.Visible = false;
                mControlsToDispose.Add(control);
            }
        }

        /// <summary>
        /// Also called from Dispose, because parked controls are no longer children of the panel
        /// and would not be disposed with it.
        /// </summary>
        private void DisposeAnyRemainingControls()
        {
            foreach (Control control in mControlsToDispose)
            {
                control.Dispose();
            }
            mControlsToDispose.Clear();
        }

        /// <summary>
        /// Grids are named after their resource; labels are excluded by the type filter. If two
        /// resources share a name, the first grid wins.
        /// </summary>
        private DataGridView GetTableForResource(string resource)
        {
            return mEditorPanel.Controls.OfType<DataGridView>().FirstOrDefault(grid => grid.Name == resource);
        }

        /// <summary>
        /// Matches the name in column 0 and returns that row's value cell in column 1, or null when
        /// no row matches.
        /// </summary>
        private static DataGridViewCell GetCellForPropertyValue(DataGridView table, string property)
        {
            return table.Rows.OfType<DataGridViewRow>().FirstOrDefault(row => (string)row.Cells[0].Value == property)?.Cells[1];
        }

        /// <summary>
        /// Reads the model attribute and asks the library for its user properties. An
        /// InstrumentLibraryException leaves the list empty, so every row then shows as read-only
        /// with an invalid-property error. A repeated (list name, property name) key keeps the last
        /// property.
        /// </summary>
        private void CollectModelUserProperties()
        {
            PropertyItemList[] userProperties;

            try
            {
                string model = PinMapEditingModel.GetAttributeValueOrEmptyString(mNodeEditor.Node, PinMapXmlAttributes.instrumentModel);
                userProperties = mNodeEditor.ModelLibrary.GetModelUserProperties(model);
            }
            catch (InstrumentLibraryException)
            {
                userProperties = new PropertyItemList[0];
            }

            foreach (PropertyItemList drivers in userProperties)
            {
                foreach (IPropertyItem property in drivers.Properties)
                {
                    Tuple<string, string> key = new Tuple<string, string>(drivers.Name, property.Name);
                    mModelResourceProperties[key] = property;
                }
            }
        }

        private bool TryGetUserProperty(string resource, string propertyName, out IPropertyItem property)
        {
            Tuple<string, string> key = new Tuple<string, string>(resource, propertyName);
            return mModelResourceProperties.TryGetValue(key, out property);
        }

        /// <summary>
        /// Places the caption at the current top and advances the top by the label's height plus
        /// the gap.
        /// </summary>
        private void AddResourceLabel(string resource)
        {
            Label label = new Label
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                AutoSize = true,
                Location = new Point(LeftMarginLabel, mNextControlTop),
                Name = resource + "Label",
                Parent = mEditorPanel,
                Size = new Size(mEditorPanel.Width - RightMargin, LabelHeight),
                TabIndex = mNextTabIndex,
                Text = resource
            };
            mNextTabIndex++;
            mNextControlTop += label.Height + GapBetweenControls;
        }

        /// <summary>
        /// Builds a grid with a read-only name column and an editable value column that fill its
        /// width. The height of 100 is only a placeholder until the rows exist.
        /// </summary>
        private void AddResourceTable(string resource, XmlNodeList properties)
        {
            DataGridViewTextBoxColumn propertiesColumn = new DataGridViewTextBoxColumn
            {
                HeaderText = LocalizedStrings.ModelBasedInstrumentPropertyName,
                Name = resource + "Properties",
                ReadOnly = true
            };

            DataGridViewTextBoxColumn valuesColumn = new DataGridViewTextBoxColumn
            {
                HeaderText = LocalizedStrings.ModelBasedInstrumentPropertyValue,
                Name = resource + "Values"
            };

            DataGridView table = new DataGridView();
            ((ISupportInitialize)(table)).BeginInit();
            table.AllowUserToAddRows = false;
            table.AllowUserToDeleteRows = false;
            table.AllowUserToOrderColumns = false;
            table.AllowUserToResizeRows = false;
            table.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            table.CellMouseClick += table_CellMouseClick;
            table.DataError += table_DataError;
            table.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            table.Columns.AddRange(new DataGridViewColumn[] { propertiesColumn, valuesColumn });
            table.Location = new Point(LeftMarginTable, mNextControlTop);
            table.Name = resource;
            table.Parent = mEditorPanel;
            table.KeyDown += table_KeyDown;
            table.RowHeadersVisible = false;
            table.ScrollBars = ScrollBars.None;
            table.SelectionMode = DataGridViewSelectionMode.CellSelect;
            table.Size = new Size(mEditorPanel.Width - LeftMarginTable - RightMargin, 100);
            table.TabIndex = mNextTabIndex;

            foreach (XmlNode property in properties)
            {
                AddResourceProperty(table, resource, property);
            }

            // Force the grid's view to reflect the modifications. If this
            // function were to be executed within the form's asynchronous
            // loading, the grid's Rows collection would be initially empty
            // upon completion of the AddResourceProperty method, yielding a
            // zero height. This is the reason behind the complex refresh order
            // that is listed below. Refresh() updates current row's value. Update()
            // updates all values for columns. PerformLayout() force size to be
            // correctly calculated in case grid does not yet know Rows.Count.

            table.Refresh();
            table.Update();
            table.PerformLayout();

            // Sizes the grid to its header plus all visible rows, so it never scrolls itself and
            // the panel scrolls instead; a 23 header with three 22 rows gives 89.
            table.Size = new Size(mEditorPanel.Width - LeftMarginTable - RightMargin, table.ColumnHeadersHeight + table.Rows.GetRowsHeight(DataGridViewElementStates.Visible));
            // Subscribed only after the rows are filled, so the initial values set in
            // AddResourceProperty are not written back to the model.
            table.CellValueChanged += table_CellValueChanged;
            // Mono raises Scroll on a resize, so the handler that shows the first row waits for the rows.
            table.Scroll += table_Scroll;

            ((ISupportInitialize)(table)).EndInit();

            mNextTabIndex++;
            mNextControlTop += table.Height + GapBetweenControls;
        }

        /// <summary>
        /// For a property the model knows, a typed cell carrying the XML value replaces the default
        /// value cell, and its error text comes from the last validation. An unknown property gets
        /// an empty read-only value cell with an invalid-property error.
        /// </summary>
        private void AddResourceProperty(DataGridView table, string resource, XmlNode node)
        {
            int row = table.Rows.Add();

            string name = PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.propertyName);
            string value = PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.propertyValue);

            if (TryGetUserProperty(resource, name, out IPropertyItem property))
            {
                IPropertyCell cell = CreatePropertyCellFromXmlNode(node, property);
                cell.PropertyValue = value;

                table.Rows[row].Cells[0].Value = name;
                table.Rows[row].Cells[1] = (DataGridViewCell)cell;
                table.Rows[row].Cells[1].ErrorText = GetValidationErrorForProperty(resource, name);
            }
            else
            {
                table.Rows[row].Cells[0].Value = name;
                table.Rows[row].Cells[1].Value = string.Empty;
                table.Rows[row].Cells[1].ReadOnly = true;
                table.Rows[row].Cells[1].ErrorText = LocalizedStrings.ModelBasedInstrumentInvalidProperty;
            }
        }

        /// <summary>
        /// Returns null when the runtime error is not a property validation error, which leaves the
        /// cell without an error icon. Otherwise it returns the message of the first error matching
        /// this instrument name, resource and property.
        /// </summary>
        private string GetValidationErrorForProperty(string resource, string property)
        {
            if (!(mNodeEditor.IFileEditingController.IPinMapEditingModel.RuntimeError is PinMapModelBasedInstrumentPropertyValidationException runtimeError))
            {
                return null;
            }

            string instrument = PinMapEditingModel.GetAttributeValueOrEmptyString(mNodeEditor.Node, PinMapXmlAttributes.name);

            return runtimeError.ValidationErrors
                .FirstOrDefault(error => error.Instrument == instrument && error.Resource == resource && error.Property == property)?.ErrorMessage;
        }

        private void mEditorPanel_Scroll(object sender, ScrollEventArgs arguments)
        {
            // Mono raises this event for either bar as a horizontal one and without the old value; the bar that moved takes its value after it.
            if (arguments.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                mEditorPanel.VerticalScroll.Value = arguments.NewValue;
            }
            else if (arguments.OldValue >= 0)
            {
                mEditorPanel.HorizontalScroll.Value = arguments.NewValue;
            }
        }

        /// <summary>
        /// Only typed value cells carry IPropertyCell; name cells and cells of unknown properties
        /// are skipped.
        /// </summary>
        private void table_CellValueChanged(object sender, DataGridViewCellEventArgs arguments)
        {
            // Mono raises CellValueChanged for a value that did not change too, e.g. when a removed grid commits its edit again.
            if (sender is DataGridView table && table[arguments.ColumnIndex, arguments.RowIndex] is IPropertyCell cell
                && cell.PropertyValue != PinMapEditingModel.GetAttributeValueOrEmptyString(cell.PropertyNode, PinMapXmlAttributes.propertyValue))
            {
                mNodeEditor.UpdateModelBasedInstrumentResourceProperty(cell.PropertyNode,  cell.PropertyName, cell.PropertyValue);
            }
        }

        /// <summary>
        /// Opens editing on a single click and drops a choice list open at once. The grid is looked
        /// up again by name because the clicked one may already have been replaced.
        /// </summary>
        private void table_CellMouseClick(object sender, DataGridViewCellMouseEventArgs arguments)
        {
            if (sender is DataGridView clicked && GetTableForResource(clicked.Name) is DataGridView table)
            {
                // Where the commit of the cell left made the grids again, the click goes to the cell of the new grid.
                if (table != clicked)
                {
                    table.Focus();
                    table.CurrentCell = table[arguments.ColumnIndex, arguments.RowIndex];
                }
                table.BeginEdit(true);
                if (table.EditingControl is DataGridViewComboBoxEditingControl list)
                {
                    list.DroppedDown = true;
                }
            }
        }

        /// <summary>
        /// Cancels grid data errors, such as a value not among a choice cell's options, without
        /// throwing and without the grid's default error dialog.
        /// </summary>
        private void table_DataError(object sender, DataGridViewDataErrorEventArgs arguments)
        {
            if (sender is DataGridView)
            {
                arguments.Cancel = true;
                arguments.ThrowException = false;
            }
        }

        /// <summary>
        /// F2 starts editing with the text selected; Alt+Down on a file cell opens its file dialog.
        /// The two keys are checked independently.
        /// </summary>
        private void table_KeyDown(object sender, KeyEventArgs arguments)
        {
            if (sender is DataGridView table)
            {
                if (arguments.KeyCode == Keys.F2)
                {
                    table.BeginEdit(true);
                    arguments.Handled = true;
                }
                if (arguments.Alt && arguments.KeyCode == Keys.Down)
                {
                    if (table.CurrentCell is FilePropertyCell cell)
                    {
                        cell.ActivateCellButton();
                        arguments.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the first row and column at the top left, since the grid is already sized to show
        /// all of its rows.
        /// </summary>
        private void table_Scroll(object sender, ScrollEventArgs arguments)
        {
            if (sender is DataGridView table)
            {
                table.FirstDisplayedCell = table.Rows[0].Cells[0];
            }
        }

        /// <summary>
        /// Picks the cell kind in order: string, int, real, bool, enum, then file. Any other
        /// property type falls back to a plain text cell.
        /// </summary>
        private IPropertyCell CreatePropertyCellFromXmlNode(XmlNode node, IPropertyItem property)
        {
            if (property is IStringProperty stringProperty)
            {
                return StringPropertyCell.Create(node, stringProperty);
            }
            if (property is IIntProperty intProperty)
            {
                return NumberPropertyCell.Create(node, intProperty);
            }
            if (property is IRealProperty realProperty)
            {
                return NumberPropertyCell.Create(node, realProperty);
            }
            if (property is IBoolProperty boolProperty)
            {
                return ChoicePropertyCell.Create(node, boolProperty);
            }
            if (property is IEnumProperty enumProperty)
            {
                return ChoicePropertyCell.Create(node, enumProperty);
            }
            if (property is FileProperty fileProperty)
            {
                return FilePropertyCell.Create(node, fileProperty, mNodeEditor);
            }
            return StringPropertyCell.Create(node, property);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Parked controls are disposed here too, because they are no longer children that base
            // disposal would reach.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                DisposeAnyRemainingControls();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The editor panel fills the control and scrolls its content; its Scroll handler syncs the
        /// bar values.
        /// </summary>
        private void InitializeComponent()
        {
            this.mEditorPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mEditorPanel
            // 
            this.mEditorPanel.AutoScroll = true;
            this.mEditorPanel.AutoSize = true;
            this.mEditorPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mEditorPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mEditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mEditorPanel.Location = new System.Drawing.Point(0, 0);
            this.mEditorPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mEditorPanel.Name = "mEditorPanel";
            this.mEditorPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.mEditorPanel_Scroll);
            this.mEditorPanel.Size = new System.Drawing.Size(487, 276);
            this.mEditorPanel.TabIndex = 1;
            // 
            // ModelBasedInstrumentResourcesEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mEditorPanel);
            this.Name = "ModelBasedInstrumentResourcesEditor";
            this.Size = new System.Drawing.Size(487, 276);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
