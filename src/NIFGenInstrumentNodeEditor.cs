/*
 * Supplies the defaults of a function generator element: a unique name from the localized label
 * and one channel, each added only when the element lacks that attribute.
 */
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIFGenInstrumentNodeEditor Source
    class NIFGenInstrumentNodeEditor : InstrumentNodeEditor
    {
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIFGen, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.numberOfChannels, "1");
        }
    }
    #endregion
}
