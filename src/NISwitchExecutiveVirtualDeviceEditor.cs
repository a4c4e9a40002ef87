using System;
using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Editor for a switch executive virtual device.
    /// </summary>
    class NISwitchExecutiveVirtualDeviceEditor : InstrumentNodeEditor
    {
        /// <summary>
        /// Overridden method. The attribute implemented is the name of the node.
        /// </summary>
        /// <param name="xmlNode">Instance of XmlNode.</param>
        /// <param name="insertingNewElement"><see langword="True"/>if we are inserting a new element.</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            string switchExecutiveVirtualDevice = Properties.LocalizedStrings.SwitchExecutiveVirtualDevice.Replace(" ", "");
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueSwitchExecutiveVirtualDeviceName(switchExecutiveVirtualDevice, true));
        }

        /// <summary>
        /// On Delete editor callback, we need to delete any child nodes that reference this switch executive virtual device
        /// </summary>
        protected override void OnDelete()
        {
            string switchExecutiveDeviceBeingDeleted = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);

            this.DeleteNodes(node =>
            {
                if (node.LocalName == PinMapXmlNodes.SwitchExecutiveConnection &&
                    PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.switchExecutiveVirtualDevice) == switchExecutiveDeviceBeingDeleted)
                    return true;
                return false;
            });

            base.OnDelete();
        }
    }
}
