namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Why a node editor updates its optional fields.
    /// </summary>
    enum FieldUpdateContext
    {
        /// <summary>The value is being initialized.</summary>
        ForSetup,

        /// <summary>A field has changed and it needs to be parsed.</summary>
        ForFieldValueChange
    }
}
