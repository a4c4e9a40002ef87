/*
 * Three editors cover relay groups: the container that holds them, each group, and the relay
 * references inside a group. A group accepts pasted comments, relay references, relay groups, site
 * relays and system relays. Groups and relays are turned into new relay references that carry
 * their name. Any paste whose name already appears as a child's relay attribute is refused. Group
 * names come from the same generator as relay names, and deleting a group also removes the relay
 * positions whose relay attribute names it.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of relay group nodes in the pin map.
    /// </summary>
    class RelayGroupsNodeEditor : NodeEditor
    {
        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.RelayGroup,
                new EventHandler(OnInsertRelayGroup));

            return result;
        }

        /// <override/>
        public override bool CanCopy()
        {
            // Copy is turned off for the container node.
            return false;
        }

        /// <override/>
        protected override bool CanPasteAsChild(System.Xml.XmlNode data)
        {
            // Only comments and relay groups can sit directly under the container; relays and
            // relay references are refused here.
            bool result = data != null
                          && (data.LocalName == PinMapXmlNodes.Comment
                              || data.LocalName == PinMapXmlNodes.RelayGroup);

            return result;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddRelayGroupsHere;
            }
        }
        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertRelayGroup(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.RelayGroup, null);
        }
        #endregion
    }

    /// <summary>
    /// Controls editing of relay group nodes in the pin map.
    /// </summary>
    class RelayGroupNodeEditor : SubGroupNodeEditor
    {
        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            ShowField(NodeFields.RelayGroup);
        }

        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            // Group names come from the same GetUniqueRelayName call that site and system relays
            // use. This lets a group's name appear in the same relay attribute that references and
            // positions use.
            CreateAttribute(xmlNode, PinMapXmlAttributes.name,
                mFileEditingController.GetUniqueRelayName(LocalizedStrings.RelayGroupDefaultName, true));
        }

        #region "Paste Conversion"

        /// <summary>
        /// Returns the name a pasted node would occupy in this group: the name attribute of a group
        /// or relay, the relay attribute of a reference, or an empty string for anything else such
        /// as a comment.
        /// </summary>
        private static string GetName(XmlNode data)
        {
            string dataLocalName = data.LocalName;
            if (dataLocalName == PinMapXmlNodes.RelayGroup
                || dataLocalName == PinMapXmlNodes.SiteRelay
                || dataLocalName == PinMapXmlNodes.SystemRelay)
            {
                return PinMapEditingModel.GetAttributeValueOrEmptyString(data, PinMapXmlAttributes.name);
            }
            else if (data.LocalName == PinMapXmlNodes.RelayReference)
            {
                return PinMapEditingModel.GetAttributeValueOrEmptyString(data, PinMapXmlAttributes.relay);
            }
            return string.Empty;
        }

        /// <summary>
        /// Determines whether the given XML node type can be pasted to this node type.
        /// This implementation accepts only relay group, relay, relay reference, or a comment.
        /// </summary>
        protected override bool CanPasteAsChild(System.Xml.XmlNode data)
        {
            if (data != null)
            {
                if (data.LocalName == PinMapXmlNodes.Comment
                    || data.LocalName == PinMapXmlNodes.RelayReference
                    || data.LocalName == PinMapXmlNodes.RelayGroup
                    || data.LocalName == PinMapXmlNodes.SiteRelay
                    || data.LocalName == PinMapXmlNodes.SystemRelay)
                {
                    string name = GetName(data);
                    // Compares that name with each child's relay attribute. Pasting site relay K1
                    // into a group that already has a reference to K1 returns false, because K1
                    // would be converted into a duplicate reference. A node that is already one of
                    // the children is skipped so it does not clash with itself.
                    foreach (XmlNode child in Node.ChildNodes)
                    {
                        if (data != child && data.LocalName != PinMapXmlNodes.Comment
                            && name == PinMapEditingModel.GetAttributeValueOrEmptyString(child, PinMapXmlAttributes.relay))
                            return false;
                    }
                    // Comments, and names not yet referenced in this group, are accepted.
                    return true;
                }
            }
            // Null data and all other node types, such as relay positions or connections, are
            // refused.
            return false;
        }

        /// <summary>
        /// Converts the given XML node, if necessary, based on the context.  For example, a relay node pasted into a
        /// relay group must be converted to a relay reference node.
        /// This implementation converts only relays and relay groups.
        /// </summary>
        /// <param name="data">The node in its original form.</param>
        /// <returns>The node after conversion, if necessary.</returns>
        protected override XmlNode ConvertForPasteAsChild(XmlNode data, out bool mustBeNewObject)
        {
            string dataLocalName = data.LocalName;
            // Groups and relays are replaced by a new relay reference whose relay attribute holds
            // their name. For example, a pasted system relay named K1 becomes a reference to K1.
            if (dataLocalName == PinMapXmlNodes.RelayGroup
                || dataLocalName == PinMapXmlNodes.SiteRelay
                || dataLocalName == PinMapXmlNodes.SystemRelay)
            {
                string name = PinMapEditingModel.GetAttributeValueOrEmptyString(data, PinMapXmlAttributes.name);
                XmlNode result = CreateElement(PinMapXmlNodes.RelayReference);
                // The Attributes indexer returns null when the element has no relay attribute.
                // This line therefore relies on CreateElement giving a new reference its relay
                // attribute.
                result.Attributes[PinMapXmlAttributes.relay].Value = name;
                // Set because the returned node is a newly built reference, not the pasted node
                // itself.
                mustBeNewObject = true;
                return result;
            }
            // Comments and relay references are passed through unchanged.
            mustBeNewObject = false;
            return data;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddRelayReferencesHere;
            }
        }

        #endregion

        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.RelayReference,
                new EventHandler(OnInsertRelayReference));

            return result;
        }

        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertRelayReference(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.RelayReference, null);
        }
        #endregion

        /// <override/>
        public override string DisplayName
        {
            get
            {
                string name = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
                // An unnamed group shows a localized placeholder in the tree.
                return name.Length == 0 ? LocalizedStrings.UnnamedRelayGroup : name;
            }
        }

        /// <override/>
        public override NodeFields DisplayNameEditField
        {
            get
            {
                return NodeFields.Name;
            }
        }

        protected override void OnDelete()
        {
            // The group's name is read first and used as the key to find dependent nodes.
            string nameOfRelayGroupBeingDeleted = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
            // Relay positions that name this group are removed before the base deletion runs.
            DeleteAllRelayPositionsHavingDeletedRelayGroup(nameOfRelayGroupBeingDeleted);

            base.OnDelete();
        }

        private void DeleteAllRelayPositionsHavingDeletedRelayGroup(string nameOfRelayGroupBeingDeleted)
        {
            DeleteNodes(node =>
            {
                // Only relay position nodes match. For group G1, a position whose relay is G1 is
                // deleted, while positions for other relays or groups stay.
                if (node.LocalName == PinMapXmlNodes.RelayPosition && PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.relay) == nameOfRelayGroupBeingDeleted)
                    return true;
                return false;
            });
        }
    }

    /// <summary>
    /// Controls editing of relay reference nodes in the pin map.
    /// </summary>
    class RelayReferenceNodeEditor : NodeEditor
    {
        /// <override/>
        public override bool CanCut(bool justDelete)
        {
            // References can be cut whatever justDelete is.
            return true;
        }

        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            // A new reference starts with an empty relay and shows the unspecified placeholder
            // until a relay is picked.
            CreateAttribute(xmlNode, PinMapXmlAttributes.relay, String.Empty);
        }

        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            // SiteRelay is hidden, and the relay reference selector is shown in its place.
            HideField(NodeFields.SiteRelay);
            ShowField(NodeFields.RelayReference);
        }

        /// <override/>
        public override string DisplayName
        {
            get
            {
                string relayName = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.relay);
                // An empty relay attribute falls back to a localized placeholder.
                return relayName.Length == 0 ? LocalizedStrings.UnspecifiedRelayName : relayName;
            }
        }

        /// <override/>
        public override NodeFields DisplayNameEditField
        {
            get
            {
                return NodeFields.RelayReference;
            }
        }
    }
}
