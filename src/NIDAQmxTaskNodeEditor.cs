/*
 * Supplies the defaults of a DAQmx task element: a unique name from the localized DAQmx label,
 * plus empty taskType and channelList attributes. Each is added only where the element lacks it,
 * and the rest comes from InstrumentNodeEditor.
 */
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIDAQmxTaskNodeEditor Source
    class NIDAQmxTaskNodeEditor : InstrumentNodeEditor
    {
        #region Public override

        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {

            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIDAQmx, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.taskType, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.channelList, string.Empty);
        }

        #endregion
    }
    #endregion
}
