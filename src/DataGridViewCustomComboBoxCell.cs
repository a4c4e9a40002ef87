using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Represents a data grid view custom combo box cell.
    /// </summary>
    class DataGridViewCustomComboBoxCell : DataGridViewComboBoxCell
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewCustomComboBoxCell"/> class.
        /// </summary>
        public DataGridViewCustomComboBoxCell()
            : base()
        {
            this.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.FlatStyle = FlatStyle.Popup;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the values in this list are confined to a fixed set of options.
        /// </summary>
        public bool ValuesMustBeInComboBoxItems
        { get { return ((DataGridViewCustomComboBoxColumn)this.OwningColumn).ValuesMustBeInComboBoxItems; } }

        #endregion Properties

        #region Overridden Methods

        /// <summary>
        /// Retrieves the formatted value of the cell.
        /// </summary>
        /// <param name="value">The cell value that is to be formatted.</param>
        /// <param name="rowIndex">The index of the cell's parent row.</param>
        /// <param name="cellStyle">The cell style to use when formatting the cell value.</param>
        /// <param name="valueTypeConverter">A <see cref="TypeConverter">TypeConverter</see> to convert the value that is displayed on the cell to the data type of the cell.</param>
        /// <param name="formattedValueTypeConverter">A <see cref="TypeConverter">TypeConverter</see> to convert the data type of the cell to the type specified by the formattedValueType parameter.</param>
        /// <param name="context">A bitwise combination of <see cref="DataGridViewDataErrorContexts">DataGridViewDataErrorContexts</see> values that specifies the context in which data is being displayed.</param>
        /// <returns></returns>
        protected override object GetFormattedValue(
            object value,
            int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            try
            {
                return base.GetFormattedValue(
                    value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }
            catch (ArgumentException)
            { // value is not null, but it is not in ComboBoxItems list

                Object displayValue;

                // mark cell specially (by changing color) if the value is not null
                if (object.Equals(value, cellStyle.DataSourceNullValue))
                {
                    displayValue = string.Empty;
                }
                else
                {   // value has been set to something other than NULL which the treeview
                    // doesn't know about; mark it
                    cellStyle.ForeColor = Color.Red;
                    displayValue = value.ToString();
                }

                return displayValue;
            }
        }

        /// <summary>
        /// Converts a formatted value of the cell to an actual cell value of the DataGridViewCell type, or to an actual value type corresponding to the cell.
        /// </summary>
        /// <param name="formattedValue">The cell value that is to be formatted.</param>
        /// <param name="cellStyle">The cell style to use when formatting the cell value.</param>
        /// <param name="formattedValueTypeConverter">A <see cref="TypeConverter">TypeConverter</see> to convert the formattedValue to the cell value type or to the formatted value type.</param>
        /// <param name="valueTypeConverter">If used, a <see cref="TypeConverter">TypeConverter</see> to convert the data type of the cell to the type specified by the formattedValueType parameter.</param>
        /// <returns></returns>
        public override Object ParseFormattedValue(
            Object formattedValue,
            DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter,
            TypeConverter valueTypeConverter)
        {
            Object realValue = null;

            try // to parse using the ComboBoxItems list
            {
                if (object.Equals(formattedValue, cellStyle.NullValue))
                {
                    realValue = cellStyle.DataSourceNullValue;
                }
                else
                {
                    realValue = base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
                }
            }
            catch (System.FormatException)
            {
                if (ValuesMustBeInComboBoxItems)
                {
                    // value is not null, but it is not a valid item in the ComboBox
                    throw;
                }
                // fall through and treat as user-entered value below
            }
            
            if(realValue == null)
            { // treat as user-entered value
                String origValueMemberName = this.ValueMember;
                String origDisplayMemberName = this.DisplayMember;

                // fool parent class to treat our string like a normal userEntered value;
                // clear the member names for the call to base.ParseFormattedValue, then restore.
                try
                {
                    this.ValueMember = null;
                    this.DisplayMember = null;
                    realValue = base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
                }
                finally
                { // restore
                    this.ValueMember = origValueMemberName;
                    this.DisplayMember = origDisplayMemberName;
                }
            }

            return realValue;
        }

        /// <summary>
        /// Initializes the editing control with a DataGridViewCustomComboBoxEditingControl with the correct style.
        /// </summary>
        /// <param name="rowIndex">The row index of the cell being edited.</param>
        /// <param name="initialFormattedValue">The initial value to be displayed in the control.</param>
        /// <param name="dataGridViewCellStyle">The DataGridViewCellStyle to be applied to the control.</param>
        public override void InitializeEditingControl(int rowIndex, Object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            ComboBox comboBox = this.DataGridView.EditingControl as ComboBox;

            dataGridViewCellStyle.ForeColor = SystemColors.ControlText;

            // make dropdown width variable: adjust size to fit largest item
            int maxWidth = this.Size.Width;
            
            // check the width of all the items and set it to the largest
            foreach(object item in comboBox.Items)
            {
                int itemWidth = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;
                if(itemWidth > maxWidth)
                { 
                    maxWidth = itemWidth; 
                }
            }
            this.DropDownWidth = maxWidth;

            if(initialFormattedValue == dataGridViewCellStyle.NullValue)
            {
                // make the cell blank
                comboBox.SelectedIndex = -1;
            }

            comboBox.SelectionChangeCommitted += new EventHandler(ComboBoxSelectionChangeCommitted);
        }
      
        /// <summary>
        /// Detaches the combo box editing control.
        /// </summary>
        public override void DetachEditingControl()
        {
            ComboBox editingControl = 
                this.DataGridView.EditingControl as ComboBox;
            editingControl.SelectionChangeCommitted -=new EventHandler(ComboBoxSelectionChangeCommitted);
            base.DetachEditingControl();
        }

        #endregion Overridden Methods

        #region Event Handlers

        /// <summary>
        /// Handles the SelectionChangeCommitted event of the combo box editing control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxSelectionChangeCommitted(object sender, EventArgs e)
        {
            // make the changes to the underlying objects live as soon as the user commits the change
            if (this.DataGridView != null)
            {
                this.DataGridView.NotifyCurrentCellDirty(true);
                this.DataGridView.CommitEdit(DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.Commit);
            }            
        }

        #endregion Event Handlers
    }
}
