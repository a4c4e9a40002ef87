using NationalInstruments.PinMapFramework.Properties;
using System;
using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Node editor for the channel group node.
    /// </summary>
    class ChannelGroupNodeEditor : SubGroupNodeEditor
    {
        #region Properties

        /// <summary>
        /// Gets the display text for the menu item when it is available to insert a new child element.
        /// </summary>
        public override string GetInsertChildNodeDisplayText
        {
            get { return LocalizedStrings.AddChannelsHere; }
        }

        #endregion

        #region Overridden Properties & Methods

        /// <summary>
        /// Method to specify whether children can be pasted under the node.
        /// </summary>
        /// <param name="data">Node to be pasted.</param>
        /// <returns><see langword="True"/>if the node's child elements are valid.</returns>
        protected override bool CanPasteAsChild(XmlNode data)
        {
            return data != null && (data.LocalName == PinMapXmlNodes.Comment || 
                                    data.LocalName == PinMapXmlNodes.Channel );
        }

        /// <summary>
        /// Overridden method. The attribute implemented is the id of the node.
        /// </summary>
        /// <param name="xmlNode">Instance of XmlNode.</param>
        /// <param name="insertingNewElement"><see langword="True"/>if we are inserting a new element.</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.id, string.Empty);
        }

        /// <summary>
        /// Gets the context menu that serves as the node editor's insertion point context menu. This menu is used to insert
        /// nodes before and after this node in the tree, as well as to insert children elements of this node.
        /// </summary>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip ctxMenuStrip = base.GetInsertionMenuItems(disposalKey);
            AddMenuItem(ctxMenuStrip, LocalizedStrings.Channel, new EventHandler(OnInsertChannel));
            return ctxMenuStrip;
        }

        #region Event Handlers

        /// <summary>
        /// Virtual method to handle event on insert Channel.
        /// </summary>
        /// <param name="o">EventHandler object.</param>
        /// <param name="args">EventArgs object.</param>
        public virtual void OnInsertChannel(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.Channel, null);
        }

        #endregion

        #endregion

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
