/*
 * Edits a DCPower instrument. A new element gets a unique name and four channels, and Setup picks
 * which channel-related field the edit panel shows. A newly inserted instrument gets a default
 * channel group covering every channel, unless the file still holds legacy DCPower instruments. An
 * instrument without a channel group child shows the upgrade field instead; the upgrade adds that
 * group and swaps the two fields.
 */
using System;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    class NIDCPowerInstrumentNodeEditor : InstrumentNodeEditor
    {
        #region Public override

        /// <summary>
        /// Creates the name and number of channels attributes.
        /// </summary>
        /// <param name="xmlNode">Node to create and apply the new attribute.</param>
        /// <param name="insertingNewElement">true if this is a new element, false otherwise</param>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode,PinMapXmlAttributes.name, mFileEditingController.GetUniqueInstrumentName(LocalizedStrings.NIDCPower, true));
            CreateAttribute(xmlNode, PinMapXmlAttributes.numberOfChannels, "4");
        }

        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);
            ShowField(NodeFields.InstrumentTypeSelector);
            // insertingNewElement is tested first, so the editing model is read only for a new
            // element. CreateChannelGroupElement does nothing anyway while an existing element is
            // being set up.
            if (insertingNewElement && (!this.IFileEditingController.IPinMapEditingModel.ContainsLegacyDCPowerInstruments))
            {                
                string initialGroupRange = GetInitialChannelGroupGroupRange();
                CreateChannelGroupElement(Node, NodeEditorConstants.DefaultDCPowerChannelGroupName, initialGroupRange);
            }
            if (this.IFileEditingController != null)
            {
                // Only direct children are checked, so the upgrade field stays shown until a
                // channel group element sits right under the instrument.
                if (NodeContainsChannelGroups)
                {
                    ShowField(NodeFields.ChannelGroups);
                }
                else
                {
                    ShowField(NodeFields.DCPowerUpgradeToChannelExpansion);
                }
            }
        }

        private bool NodeContainsChannelGroups
        {
            get
            {
                foreach (XmlNode childNode in Node.ChildNodes)
                {
                    if (childNode.LocalName == PinMapXmlNodes.ChannelGroupSubNode)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion
        #region NIDCPowerInstrumentNodeEditor

        /// <summary>
        /// Upgrades legacy NI-DCPower nodes being used by obsolete Device trigger directionality methods to channel groups DCPower nodes.
        /// </summary>
        public void ChangeFromLegacyToChannelGroupedDCPowerInstrument()
        {
            String nameAttribute = Node.Attributes[PinMapXmlAttributes.name].Value;
            // The name goes to the editing model before this node gets its own group. The field
            // swap that follows then matches what Setup would show once a group child exists.
            this.mFileEditingController.IPinMapEditingModel.UpdateAllButSelectedFromLegacyDCPowerToDCPowerWithChannelGroups(nameAttribute);
            string initialGroupRange = GetInitialChannelGroupGroupRange();
            CreateChannelGroupElement(Node, NodeEditorConstants.DefaultDCPowerChannelGroupName, initialGroupRange);

            HideField(NodeFields.DCPowerUpgradeToChannelExpansion);
            ShowField(NodeFields.ChannelGroups);
        }

        private static string GetInitialChannelGroupGroupRange()
        {
            // A null range makes the appended channel group take all of the instrument's channels.
            return null;
        }
        #endregion

    }
}
