namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The positions a relay takes in a relay configuration, written by name to the position attribute
    /// of a RelayPosition element.
    /// </summary>
    internal enum RelayState
    {
        /// <summary>
        /// The relay is open.
        /// </summary>
        Open,

        /// <summary>
        /// The relay is closed.
        /// </summary>
        Closed
    }
}
