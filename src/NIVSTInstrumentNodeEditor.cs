using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIVSTInstrumentNodeEditor Source
    class NIVSTInstrumentNodeEditor : InstrumentNodeEditor
    {
        #region Public override

        /// <summary>
        /// Overrides CreateAttributes in NodeEditor base class.
        /// </summary>
        /// <param name="xmlNode">Node to create and apply the new attribute.</param>
        /// <param name="insertingNewElement">true if this is a new element, false otherwise</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIVST, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.fpgaFilePath, string.Empty);
        }

        #endregion
    }
    #endregion
}
