namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The switch topologies the editor offers.
    /// </summary>
    enum SwitchMode
    {
        Normal,
        TerminalBased,
        Matrix
    }
}
