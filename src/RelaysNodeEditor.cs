/*
 * Editors for the relays container and for site and system relays. The container offers both relay
 * kinds for insertion and accepts them, or comments, when pasted. Both relay kinds share a base
 * that allows cutting. When a relay is deleted, the base removes relay references, relay
 * connections, system relay connections and relay positions whose relay attribute matches its
 * name. The base also shows and stores the open and closed state label fields each time the node
 * is set up or any field changes.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of the relays node in the pin map.
    /// </summary>
    class RelaysNodeEditor : NodeEditor
    {
        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.SiteRelay,
                new EventHandler(OnInsertSiteRelay));
            AddMenuItem(result, LocalizedStrings.SystemRelay,
                new EventHandler(OnInsertSystemRelay));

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
            // Null data and other types, such as relay groups or references, are refused.
            bool result = data != null
                          && (data.LocalName == PinMapXmlNodes.Comment
                              || data.LocalName == PinMapXmlNodes.SiteRelay
                              || data.LocalName == PinMapXmlNodes.SystemRelay);

            return result;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddRelaysHere;
            }
        }
        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertSiteRelay(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.SiteRelay, null);
        }

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertSystemRelay(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.SystemRelay, null);
        }
        #endregion
    }

    /// <summary>
    /// Base class for editing relay nodes.
    /// </summary>
    class RelayNodeEditor : NodeEditor
    {
        /// <override/>
        public override bool CanCut(bool justDelete)
        {
            return true;
        }

        protected override void OnDelete()
        {
            // The deleted relay's name is the key. Deleting K1 removes any relay reference,
            // connection or position whose relay is K1 and leaves those for K2.
            string nameOfRelayBeingDeleted = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
            DeleteNodes(node =>
            {
                string localName = node.LocalName;
                if (localName == PinMapXmlNodes.RelayReference
                    || localName == PinMapXmlNodes.RelayConnection
                    || localName == PinMapXmlNodes.SystemRelayConnection
                    || localName == PinMapXmlNodes.RelayPosition)
                {
                    if (PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.relay) == nameOfRelayBeingDeleted)
                        return true;
                }
                return false;
            });
        }

        private void UpdateLabels(FieldUpdateContext updateContext)
        {
            // Returns early when no controller is attached, leaving both label fields untouched.
            if (IFileEditingController == null)
                return;

            ShowField(NodeFields.OpenStateDisplayLabel);
            ShowField(NodeFields.ClosedStateDisplayLabel);

            // Each label is written as an attribute when it has a value and dropped when it is
            // empty. The context passed in tells the call whether it runs during setup or after an
            // edit.
            CreateAttributeOrRemoveIfEmpty(updateContext, NodeFields.OpenStateDisplayLabel);
            CreateAttributeOrRemoveIfEmpty(updateContext, NodeFields.ClosedStateDisplayLabel);
        }

        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            // Runs after base setup, so label fields are prepared whenever the node is set up,
            // including right after insertion.
            UpdateLabels(FieldUpdateContext.ForSetup);
        }

        protected override void OnFieldValueChange(NodeFields nodeField, string value)
        {
            base.OnFieldValueChange(nodeField, value);

            // Labels are resynced on every field change, not only on label edits, because
            // nodeField is not checked.
            UpdateLabels(FieldUpdateContext.ForFieldValueChange);
        }
    }

    /// <summary>
    /// Controls editing of a relay node in the pin map.
    /// </summary>
    class SiteRelayNodeEditor : RelayNodeEditor
    {
        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            // Site relays get a unique name from the localized site relay default.
            CreateAttribute(xmlNode, PinMapXmlAttributes.name,
                            mFileEditingController.GetUniqueRelayName(LocalizedStrings.SiteRelayDefaultName, true));
        }
    }

    /// <summary>
    /// Controls editing of a relay node in the pin map.
    /// </summary>
    class SystemRelayNodeEditor : RelayNodeEditor
    {
        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            // System relays use the same name generator, with the system relay default as the
            // starting text.
            CreateAttribute(xmlNode, PinMapXmlAttributes.name,
                            mFileEditingController.GetUniqueRelayName(LocalizedStrings.SystemRelayDefaultName, true));
        }
    }
}
