using NationalInstruments.PinMapFramework.Properties;
using System;
using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Multiplexed pin map element editor.
    /// </summary>
    class MultiplexedConnectionNodeEditor : DeletableNodeEditor
    {
        #region Overridden Methods

        /// <summary>
        /// Method to create the attributes of the node.
        /// </summary>
        /// <param name="xmlNode">Node whose attributes are to be created.</param>
        /// <param name="insertingNewElement">Set to <see langword="True"/> if the attributes are being set on a new element being created.</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.instrument, string.Empty);
            CreateAttribute(xmlNode, PinMapXmlAttributes.channel, string.Empty);
        }

        /// <summary>
        /// Method to specify whether children can be pasted under the node.
        /// </summary>
        /// <param name="data">Node to be pasted.</param>
        /// <returns><see langword="True"/>if the node's child elements are valid.</returns>
        protected override bool CanPasteAsChild(XmlNode data)
        {
            return data != null && (data.LocalName == PinMapXmlNodes.Comment ||
                                    data.LocalName == PinMapXmlNodes.MultiplexedDUTPinRoute);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the display text for the menu item when it is available to insert a new child element.
        /// </summary>
        public override string GetInsertChildNodeDisplayText
        {
            get { return LocalizedStrings.AddMultiplexedDUTPinRouteHere; }
        }

        /// <summary>
        /// Gets the context menu that serves as the node editor's insertion point context menu. This menu is used to insert
        /// nodes before and after this node in the tree, as well as to insert children elements of this node.
        /// </summary>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip ctxMenuStrip = base.GetInsertionMenuItems(disposalKey);
            AddMenuItem(ctxMenuStrip, LocalizedStrings.MultiplexedDUTPinRoute, new EventHandler(OnInsertMultiplexedDUTPinRoute));
            return ctxMenuStrip;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Virtual method to handle event on insert MultiplexedDUTPinRoute.
        /// </summary>
        /// <param name="o">EventHandler object.</param>
        /// <param name="args">EventArgs object.</param>
        public virtual void OnInsertMultiplexedDUTPinRoute(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.MultiplexedDUTPinRoute, null);
        }

        #endregion


        /// <summary>
        /// Gets the display name of the node.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string instrument = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.instrument);
                string channel = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.channel);

                string description = Append(instrument, channel, ":");
                string type = TextLocalizer.GetLocalizedStringFromPropertyName(Node.LocalName);
                return description.Length == 0 ? type : type + " {" + description + "}";
            }
        }
    }
}
