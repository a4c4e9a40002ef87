namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The kinds of the columns of the connections grid.
    /// </summary>
    enum ColumnTypes
    {
        /// <summary>The read-only column of the pin names.</summary>
        Pin,

        /// <summary>The instrument of a connection of a site.</summary>
        Instrument,

        /// <summary>The channel of a connection of a site.</summary>
        Channel
    }
}
