namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The kinds of the columns of the connections grid.
    /// </summary>
    enum ColumnTypes
    {
    }
}
