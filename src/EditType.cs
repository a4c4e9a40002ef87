namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The kind of an edit, passed to the views when it ends.
    /// </summary>
    enum EditType
    {
        /// <summary>Any edit that needs nothing more from the views.</summary>
        Normal,

        /// <summary>An element was inserted; the tree starts editing its name.</summary>
        InsertionAndStartNameEditing
    }
}
