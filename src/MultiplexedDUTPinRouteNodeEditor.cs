using NationalInstruments.PinMapFramework.Properties;
using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Multiplexed pin map element editor.
    /// </summary>
    class MultiplexedDUTPinRouteNodeEditor : ConnectionEditorWithDeEmbeddingFilePath
    {
        #region Constructors

        /// <summary>
        /// Constructor of the <see cref="MultiplexedDUTPinRouteNodeEditor"/> class.
        /// </summary>
        /// <param name="obsoleteDeembeddingControls">
        /// If true, the control(s) representing a de-embedding file will only be visible if the de-embedding file path attribute is not empty or the control was already visible in the UI this editing session. 
        /// The reason for this kind of control is to put UI controls that load de-embedding files in the <see cref="Program.NIPinMapEditor"/> program into a hidden state if they are already present in the UI but not populated.
        /// </param>
        public MultiplexedDUTPinRouteNodeEditor(bool obsoleteDeembeddingControls) : base(obsoleteDeembeddingControls) { }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Method to create the attributes of the node.
        /// </summary>
        /// <param name="xmlNode">Node whose attributes are to be created.</param>
        /// <param name="insertingNewElement">Set to <see langword="True"/> if the attributes are being set on a new element being created.</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.pin, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.siteNumber, "0");
            CreateAttribute(xmlNode, PinMapXmlAttributes.multiplexer, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.routeName, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.deembeddingFilePath, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.deembeddingOrientation, string.Empty);
        }

        /// <summary>
        /// Gets the display name of the node.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string dutPin = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.pin);
                string site = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.siteNumber);
                string multiplexer = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.multiplexer);
                string routeName = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.routeName);

                string description = Append(Append(dutPin, site, ":"), Append(multiplexer, routeName, ":"), ":");
                string type = TextLocalizer.GetLocalizedStringFromPropertyName(Node.LocalName);
                return description.Length == 0 ? type : type + " {" + description + "}";
            }
        }

        #endregion
    }
}
