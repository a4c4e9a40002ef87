/*
 * Two editors handle relay configurations, and a third handles the relay positions inside them.
 * The container node offers only a relay configuration to insert and accepts pasted comments or
 * configurations. Each configuration groups relay positions and refuses a pasted position whose
 * relay it already holds. A new position starts with no relay and the Open state, and its label
 * shows the relay and the state together. Each editor builds on its base's setup and menu, then
 * adds its own field or insert item.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of relay configurations nodes in the pin map.
    /// </summary>
    class RelayConfigurationsNodeEditor : NodeEditor
    {
        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            ShowField(NodeFields.RelayConfigurations);
        }

        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.RelayConfiguration,
                new EventHandler(OnInsertRelayConfiguration));

            return result;
        }

        /// <override/>
        public override bool CanCopy()
        {
            // Copy is turned off for the container node, whatever it holds.
            return false;
        }

        /// <override/>
        protected override bool CanPasteAsChild(System.Xml.XmlNode data)
        {
            // Null data, and any element other than a comment or a relay configuration (such as a
            // bare relay position), cannot be pasted directly under the container.
            bool result = data != null
                          && (data.LocalName == PinMapXmlNodes.Comment
                              || data.LocalName == PinMapXmlNodes.RelayConfiguration);

            return result;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddRelayConfigurationsHere;
            }
        }
        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertRelayConfiguration(object o, EventArgs args)
        {
            // No post-insert callback is passed here, unlike the sites editor, which passes one to
            // renumber sites after an insert.
            InsertElement(PinMapXmlNodes.RelayConfiguration, null);
        }
        #endregion
    }

    /// <summary>
    /// Controls editing of relay configuration nodes in the pin map.
    /// </summary>
    class RelayConfigurationNodeEditor : SubGroupNodeEditor
    {
        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            ShowField(NodeFields.RelayConfiguration);
        }

        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            // Only the name attribute is created; relay positions are added later as child nodes.
            CreateAttribute(xmlNode, PinMapXmlAttributes.name,
                mFileEditingController.GetUniqueRelayConfigurationName(LocalizedStrings.RelayConfigurationDefaultName, true));
        }

        #region "Paste Conversion"

        /// <summary>
        /// Gives the key used by the duplicate check: a configuration's name attribute, a
        /// position's relay attribute, or an empty string for any other node such as a comment.
        /// </summary>
        private static string GetName(XmlNode data)
        {
            string dataLocalName = data.LocalName;
            if (dataLocalName == PinMapXmlNodes.RelayConfiguration)
            {
                return PinMapEditingModel.GetAttributeValueOrEmptyString(data, PinMapXmlAttributes.name);
            }
            else if (dataLocalName == PinMapXmlNodes.RelayPosition)
            {
                return PinMapEditingModel.GetAttributeValueOrEmptyString(data, PinMapXmlAttributes.relay);
            }
            return string.Empty;
        }

        /// <summary>
        /// Determines whether the given XML node type can be pasted to this node type.
        /// This implementation accepts only relay positions or a comment.
        /// </summary>
        protected override bool CanPasteAsChild(System.Xml.XmlNode data)
        {
            if (data != null)
            {
                if (data.LocalName == PinMapXmlNodes.Comment
                    || data.LocalName == PinMapXmlNodes.RelayPosition)
                {
                    string name = GetName(data);
                    // Rejects the paste when another child already names the same relay. For
                    // example, if a child position with relay K1 exists, pasting another position
                    // for K1 returns false. The data != child test lets a node that is already one
                    // of the children pass without clashing with itself.
                    foreach (XmlNode child in Node.ChildNodes)
                    {
                        if (data != child && data.LocalName != PinMapXmlNodes.Comment
                            && name == PinMapEditingModel.GetAttributeValueOrEmptyString(child, PinMapXmlAttributes.relay))
                            return false;
                    }
                    // Comments, and positions whose relay is not yet used in this configuration,
                    // are accepted.
                    return true;
                }
            }
            // Null data and every other node type are refused.
            return false;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddRelayPositionsHere;
            }
        }

        #endregion

        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.RelayPosition,
                new EventHandler(OnInsertRelayPosition));

            return result;
        }

        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertRelayPosition(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.RelayPosition, null);
        }
        #endregion

        /// <override/>
        public override string DisplayName
        {
            get
            {
                string name = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
                // An empty name falls back to a localized placeholder label.
                return name.Length == 0 ? LocalizedStrings.UnnamedRelayConfiguration : name;
            }
        }

        /// <override/>
        public override NodeFields DisplayNameEditField
        {
            get
            {
                // Renaming from the tree edits the Name field.
                return NodeFields.Name;
            }
        }
    }

    /// <summary>
    /// Controls editing of relay reference position nodes in the pin map.
    /// </summary>
    class RelayPositionNodeEditor : NodeEditor
    {
        /// <override/>
        public override bool CanCut(bool justDelete)
        {
            // Positions can be cut whatever justDelete is.
            return true;
        }

        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.relay, String.Empty);
            // A new position has no relay yet and starts in the Open state, stored as the enum
            // member's name text.
            CreateAttribute(xmlNode, PinMapXmlAttributes.positionOfRelay, RelayState.Open.ToString());
        }

        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            // SiteRelay is hidden, and only the relay selector and the position state field are
            // shown for a position.
            HideField(NodeFields.SiteRelay);
            ShowField(NodeFields.RelayPositionRelay);
            ShowField(NodeFields.RelayPositionPositionState);
        }

        /// <override/>
        public override string DisplayName
        {
            get
            {
                string relayName = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.relay);
                // Without a relay, the state is left out and a placeholder is shown instead.
                if (relayName.Length == 0)
                    return LocalizedStrings.UnspecifiedRelayName;
                // Appends the state in braces. Relay K1 in the Open position is labeled "K1
                // {Open}", and a missing state gives "K1 {}".
                relayName += " {" + PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.positionOfRelay) + "}";
                return relayName;
            }
        }

        /// <override/>
        public override NodeFields DisplayNameEditField
        {
            get
            {
                return NodeFields.RelayPositionRelay;
            }
        }
    }
}
