using System.Windows.Forms;
using System.Xml;

using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Editor for a multiplexer node
    /// </summary>
    class MultiplexerNodeEditor : DeletableNodeEditor
    {
        /// <summary>
        /// Method to create the attributes of the node.
        /// </summary>
        /// <param name="xmlNode">Node whose attributes are to be created.</param>
        /// <param name="insertingNewElement">Set to <see langword="True"/> if the attributes are being set on a new element being created.</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name, mFileEditingController.GetUniqueMultiplexerName(LocalizedStrings.Multiplexer, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.multiplexerTypeId, string.Empty);
        }

        /// <summary>
        /// On Delete editor callback, we need to delete any connections that reference this multiplexer
        /// </summary>
        protected override void OnDelete()
        {
            string multiplexerBeingDeleted = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);

            this.DeleteNodes(node =>
            {
                if (node.LocalName == PinMapXmlNodes.MultiplexedDUTPinRoute &&
                    PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.multiplexer) == multiplexerBeingDeleted)
                    return true;
                return false;
            });

            base.OnDelete();
        }

        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);
            ShowField(NodeFields.InstrumentTypeSelector);
        }
    }
}
