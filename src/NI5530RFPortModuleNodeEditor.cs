/*
 * Supplies the default attributes of a new or converted 5530 RF port module element: a name made
 * unique from the localized module label, and an empty calibration file path.
 */
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NI5530RFPortModuleNodeEditor Source
    class NI5530RFPortModuleNodeEditor : InstrumentNodeEditor
    {
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NI5530RFPortModule, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.calibrationFilePath, string.Empty);
        }
    }
    #endregion NI5530RFPortModuleNodeEditor Source
}
