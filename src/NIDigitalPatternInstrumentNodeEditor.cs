using System;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIDigitalPatternInstrumentNodeEditor Source
    class NIDigitalPatternInstrumentNodeEditor : InstrumentNodeEditor
    {
        #region public override

        /// <summary>
        /// Intended for an inheriting class to override. This is where all the initial 
        /// attributes are initialized.
        /// </summary>
        /// <param name="xmlNode">Node to create and apply the new attribute.</param>
        /// <param name="insertingNewElement">true if this is a new element, false otherwise</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIDigitalPatternInstrumentName, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.numberOfChannels, "32");
            if (insertingNewElement)
            {
                CreateAttribute(xmlNode, PinMapXmlAttributes.instrumentGroup, "Digital");
            }
        }

        #endregion
        #region NIDigitalPatternInstrumentNodeEditor

        /// <summary>
        /// Updates the value of the attribute based on the value in 
        /// IPinMapEditingModel at setup and ensures the attribute is consistent whenever the editor field 
        /// is changed. Updates the value of the attribute based on the value in 
        /// IPinMapEditingModel at setup and ensures the attribute is present whenever 
        /// the editor field is changed.
        /// </summary>
        /// <param name="fieldUpdateContext">
        /// FieldUpdateContext.ForSetup if the value is being initialized
        /// FieldUpdateContext.ForFieldValueChange if a field has changed and it needs to be parsed
        /// </param>
        private void UpdateInstrumentGroup(FieldUpdateContext fieldUpdateContext)
        {
            if (this.IFileEditingController == null)
            {
                return;
            }
            ShowField(NodeFields.InstrumentGroup);
            CreateAttributeOrRemoveIfEmpty(fieldUpdateContext, NodeFields.InstrumentGroup);
        }



        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);
            UpdateInstrumentGroup((FieldUpdateContext.ForSetup));
        
        
        }

        protected override void OnFieldValueChange(NodeFields nodeField, String value)
        {
            base.OnFieldValueChange(nodeField, value);
            UpdateInstrumentGroup(FieldUpdateContext.ForFieldValueChange);
        }
        #endregion
    }
    #endregion
}
