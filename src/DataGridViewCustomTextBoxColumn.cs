namespace NationalInstruments.PinMapFramework.Editor
{
    #region DataGridView AddDevices Source
    /// <summary>
    /// Specifies instance of DataGridViewCustomTextBoxCell.
    /// </summary>
    [System.Windows.Forms.DataGridViewColumnDesignTimeVisibleAttribute(true)]
    sealed class DataGridViewCustomTextBoxColumn : System.Windows.Forms.DataGridViewTextBoxColumn
    {
        /// <summary>
        /// Initializes a new instance of the DataGridViewCustomTextBoxColumn class.
        /// </summary>
        public DataGridViewCustomTextBoxColumn()
            : base()
        {
            this.CellTemplate = new DataGridViewCustomTextBoxCell();
        }
    }

    #endregion
}
