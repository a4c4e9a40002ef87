using System;
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Represents a custom data grid view text box cell.
    /// </summary>
    class DataGridViewCustomTextBoxCell : System.Windows.Forms.DataGridViewTextBoxCell
    {
        /// <summary>
        /// Gets the type of the cell's editing control.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The <see cref="T:System.Type"/> of the editing control that is used with this cell.
        /// </returns>
        public override Type EditType
        {
            get
            {
                // Return the type of the editing control that DataGridViewCustomTextBoxCell uses.
                return typeof(DataGridViewCustomTextBoxEditingControl);
            }
        }
    }
}
