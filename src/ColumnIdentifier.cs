namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Identifies a column by its type and site.
    /// </summary>
    struct ColumnIdentifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnIdentifier"/> struct.
        /// </summary>
        /// <param name="columnType">the type of the column</param>
        /// <param name="site">the site of the column</param>
        public ColumnIdentifier(ColumnTypes columnType, int site)
            : this()
        {
            Site = site;
            ColumnType = columnType;
        }

        /// <summary>Gets or sets the column type.</summary>
        public ColumnTypes ColumnType { get; set; }

        /// <summary>Gets or sets the site.</summary>
        public int Site { get; set; }
    }
}
