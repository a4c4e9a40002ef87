/*
 * Supplies the one default of an RFSA instrument element, a name made unique from the localized
 * label; the rest is inherited from InstrumentNodeEditor.
 */
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIRFSAInstrumentNodeEditor Source
    class NIRFSAInstrumentNodeEditor : InstrumentNodeEditor
    {
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode,PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIRFSA, true));
        }
    }
#endregion
}
