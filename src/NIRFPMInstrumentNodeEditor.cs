using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIRFPMInstrumentNodeEditor Source
    class NIRFPMInstrumentNodeEditor : InstrumentNodeEditor
    {
        #region public override

        /// <summary>
        /// Intended for an inheriting class to override. This is where all the initial attributes 
        /// are initialized. If the editor being used is for a newly inserted element then the new 
        /// XmlAttribute objects with proper default values should be created.
        /// </summary>
        /// <param name="xmlNode">Node to create and apply the new attribute.</param>
        /// <param name="insertingNewElement">true if this is a new element, false otherwise</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIRFPM, true));

            if (insertingNewElement)
            {
                CreateAttribute(xmlNode, PinMapXmlAttributes.portsList, "1-12,13-24,25-36,37-48");
            }

            CreateAttribute(xmlNode, PinMapXmlAttributes.calibrationFilePath, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.iviSwitchName, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.fpgaFilePath, string.Empty);
        }
        #endregion
    }
    #endregion
}
