/*
 * Supplies the defaults of an HSDIO instrument element: a unique name from the localized label, 24
 * channels and an empty PFILines attribute, each written only where the element lacks it.
 */
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIHSDIOInstrumentNodeEditor Source
    class NIHSDIOInstrumentNodeEditor : InstrumentNodeEditor
    {

        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIHSDIO, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.numberOfChannels, "24");
            CreateAttribute(xmlNode, PinMapXmlAttributes.PFILines, string.Empty);
        }
    }
    
    #endregion
}
