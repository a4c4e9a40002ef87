namespace NationalInstruments.PinMapFramework.Editor
{
    #region DataGridView AddDevices Source

    /// <summary>
    /// Represents a custom combo box column.
    /// </summary>
    [System.Windows.Forms.DataGridViewColumnDesignTimeVisibleAttribute(true)]
    class DataGridViewCustomComboBoxColumn : System.Windows.Forms.DataGridViewComboBoxColumn
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewCustomComboBoxColumn"/> class.
        /// </summary>
        public DataGridViewCustomComboBoxColumn()
            : this(new DataGridViewCustomComboBoxCell())
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewCustomComboBoxColumn"/> class.
        /// </summary>
        /// <param name="template">The template.</param>
        protected DataGridViewCustomComboBoxColumn(System.Windows.Forms.DataGridViewCell template)
            : base()
        {
            this.CellTemplate = template;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the values in this list are confined to a fixed set of options.
        /// </summary>
        public bool ValuesMustBeInComboBoxItems
        { get; set; }

        #endregion Properties
    }

    #endregion
}
