namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// An instrument kind that can be inserted or converted to: its localized name and its element name.
    /// </summary>
    class InstrumentTypeInfo
    {
        public InstrumentTypeInfo(string name, string pinMapXmlNode)
        {
            Name = name;
            PinMapXmlNode = pinMapXmlNode;
        }

        /// <summary>Gets the localized name shown in menus.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the local name of the element.</summary>
        public string PinMapXmlNode { get; private set; }
    }
}
