/*
 * Supplies the one default of an RFSG instrument element, a name made unique from the localized
 * label; the rest is inherited from InstrumentNodeEditor.
 */
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIRFSGInstrumentNodeEditor Source
    class NIRFSGInstrumentNodeEditor : InstrumentNodeEditor
    {
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIRFSG, true));
        }
    }
    #endregion
}
