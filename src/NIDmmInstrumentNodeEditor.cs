/*
 * Supplies the single default attribute of a DMM element, a name made unique from the localized
 * DMM label; everything else is inherited from InstrumentNodeEditor.
 */
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIDmmInstrumentNodeEditor Source
    class NIDmmInstrumentNodeEditor : InstrumentNodeEditor
    {
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIDmm, true));
        }
    }
    #endregion
}
