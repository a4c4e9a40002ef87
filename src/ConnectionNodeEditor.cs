using NationalInstruments.PinMapFramework.InstrumentLibrary;
using NationalInstruments.PinMapFramework.Properties;
using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Node editor for the connection node.
    /// </summary>
    class ConnectionNodeEditor : ConnectionEditorWithDeEmbeddingFilePath
    {

        #region Constructors

        /// <summary>
        /// Constructor of the <see cref="ConnectionNodeEditor"/> class.
        /// </summary>
        /// <param name="obsoleteDeembeddingControls">
        /// If true, the control(s) representing a de-embedding file will only be visible if the de-embedding file path attribute is not empty or the control was already visible in the UI this editing session. 
        /// The reason for this kind of control is to put UI controls that load de-embedding files in the <see cref="Program.NIPinMapEditor"/> program into a hidden state if they are already present in the UI but not populated.
        /// </param>
        public ConnectionNodeEditor(bool obsoleteDeembeddingControls) : base(obsoleteDeembeddingControls) { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the display name of the node.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string pin = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.pin);
                string site = PinMapXmlFileReader.StripWhiteSpaceFromConcatenatedSiteNumberString(PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.siteNumber));
                string instrument = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.instrument);
                string channel = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.channel);

                string description = Append(Append(pin, site, ":"), Append(instrument, channel, ":"), " -> ");
                string connectionType = TextLocalizer.GetLocalizedStringFromPropertyName(Node.LocalName);
                return description.Length == 0 ? connectionType : connectionType + " {" + description + "}";
            }
        }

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
            CreateAttribute(xmlNode, PinMapXmlAttributes.instrument, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.channel, string.Empty);
        }

        #endregion
    }
}
