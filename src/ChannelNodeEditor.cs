using NationalInstruments.PinMapFramework.Properties;
using System.Xml;


namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Node editor for the channel node.
    /// </summary>
    class ChannelNodeEditor : DeletableNodeEditor
    {
        /// <summary>
        /// Method to create the attributes of the node.
        /// </summary>
        /// <param name="xmlNode">Node whose attributes are to be created.</param>
        /// <param name="insertingNewElement">Set to <see langword="True"/> if the attributes are being set on a new element being created.</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.id, string.Empty);
        }

        /// <summary>
        /// Gets the display name of the node.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string id = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.id);
                string type = TextLocalizer.GetLocalizedStringFromPropertyName(Node.LocalName);
                if (id.Length == 0)
                    id = LocalizedStrings.MissingId; // Should not happen, but something went wrong if it does
                return id + " {" + type + "}";
            }
        }


        public override NodeFields DisplayNameEditField
        {
            get { return NodeFields.Id; }
        }
    }
}
