using System;
using System.Xml;
using System.Windows.Forms;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of the sites node in the pin map.
    /// </summary>
    class SitesNodeEditor : NodeEditor
    {
        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.Site,
                new EventHandler(OnInsertSite));

            return result;
        }

        /// <override/>
        public override bool CanCopy()
        {
            return false;
        }

        /// <override/>
        protected override bool CanPasteAsChild(System.Xml.XmlNode data)
        {
            bool result = data != null
                          && data.LocalName == PinMapXmlNodes.Comment;

            return result;
        }

        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            ShowField(NodeFields.NumberOfSites);
        }


        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddSitesHere;
            }
        }


        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertSite(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.Site, () => RenumberSites(FindSitesNode(Node)));
        }

        #endregion
    }
}
