using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    class SystemRelayConnectionNodeEditor : DeletableNodeEditor
    {
        #region Overridden Methods

        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);
            HideField(NodeFields.SiteRelay);
            ShowField(NodeFields.SystemRelay);
        }

        /// <summary>
        /// Method to create the attributes of the node.
        /// </summary>
        /// <param name="xmlNode">Node whose attributes are to be created.</param>
        /// <param name="insertingNewElement">Set to <see langword="True"/> if the attributes are being set on a new element being created.</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.relay, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.relayDriverModule, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.controlLine, string.Empty);
        }

        /// <summary>
        /// Gets the display name of the node.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string relay = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.relay);
                string relayDriverModule = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.relayDriverModule);
                string controlLine = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.controlLine);

                string description = Append(relay, Append(relayDriverModule, controlLine, ":"), " -> ");
                string type = TextLocalizer.GetLocalizedStringFromPropertyName(Node.LocalName);
                return description.Length == 0 ? type : type + " {" + description + "}";
            }
        }

        #endregion
    }
}
