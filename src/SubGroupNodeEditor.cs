namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Base class for editing all nodes that group pin map elements.
    /// </summary>
    class SubGroupNodeEditor : NodeEditor
    {
        /// <override/>
        public override bool CanCut(bool justDelete)
        {
            return true;
        }
    }
}
