using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NIScopeInstrumentNodeEditor Source
    class NIScopeInstrumentNodeEditor : InstrumentNodeEditor
    {
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIScope, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.numberOfChannels, "4");
            if (insertingNewElement)
            {
                CreateAttribute(xmlNode, PinMapXmlAttributes.instrumentGroup, "Scope");
            }
        }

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
            UpdateInstrumentGroup(FieldUpdateContext.ForSetup);
        }

        protected override void OnFieldValueChange(NodeFields nodeField, string value)
        {
            base.OnFieldValueChange(nodeField, value);
            UpdateInstrumentGroup(FieldUpdateContext.ForFieldValueChange);
        }
    }
    #endregion
}
