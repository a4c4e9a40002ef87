/*
 * Edits a single site node. A new site gets site number 0, the site number field is swapped for
 * the SiteNumberIndicator field, copying is refused, and the tree label is the site number.
 */
using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of the site nodes in the pin map.
    /// </summary>
    class SiteNodeEditor : DeletableNodeEditor
    {
        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            // The 0 is only a starting value; the sites editor renumbers all sites after inserting
            // one.
            CreateAttribute(xmlNode, PinMapXmlAttributes.siteNumber, "0");
        }

        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            HideField(NodeFields.SiteNumber);
            ShowField(NodeFields.SiteNumberIndicator);
        }

        /// <override/>
        public override bool CanCopy()
        {
            return false;
        }


        /// <override/>
        public override string DisplayName
        {
            get
            {
                string siteNumber = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.siteNumber);
                string nodeGenericDisplayName = TextLocalizer.GetLocalizedStringFromPropertyName(Node.LocalName);
                // An empty site number falls back to the localized name of the element type.
                return siteNumber.Length == 0 ? nodeGenericDisplayName : siteNumber;
            }
        }
    }
}
