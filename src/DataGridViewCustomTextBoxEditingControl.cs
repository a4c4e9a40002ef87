using System;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region DataGridView AddDevices Source
    /// <summary>
    /// <para>Strictly for functioning in conjunction with the DataGridViewCustomTextBoxCell.</para>
    /// <para>Anything requiring active updating must have commiting interface.</para>
    /// </summary>
    class DataGridViewCustomTextBoxEditingControl : System.Windows.Forms.DataGridViewTextBoxEditingControl, ICommittingControl
    {
        /// <summary>
        /// Implementing the ICommittingControl interface.
        /// </summary>
        /// <returns>Result</returns>
        public Boolean CommitIfModified()
        {
            if (this.EditingControlValueChanged)
                return this.EditingControlDataGridView.EndEdit();
            else
                return true;
        }

        #region ICommittingControl Members

        /// <summary>
        /// Occurs when [committed value].
        /// </summary>
        public event EventHandler CommittedValue
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Occurs when [committing value].
        /// </summary>
        public event System.ComponentModel.CancelEventHandler CommittingValue
        {
            add { }
            remove { }
        }

        #endregion
    }

    #endregion
}
