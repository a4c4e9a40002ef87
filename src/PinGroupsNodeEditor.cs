using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of pin group nodes in the pin map.
    /// </summary>
    class PinGroupsNodeEditor : NodeEditor
    {
        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.PinGroup,
                new EventHandler(OnInsertPinGroup));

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
                          && (data.LocalName == PinMapXmlNodes.Comment
                              || data.LocalName == PinMapXmlNodes.PinGroup);

            return result;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddPinGroupsHere;
            }
        }
        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertPinGroup(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.PinGroup, null);
        }
        #endregion
    }

    /// <summary>
    /// Controls editing of pin group nodes in the pin map.
    /// </summary>
    class PinGroupNodeEditor : SubGroupNodeEditor
    {
        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            ShowField(NodeFields.PinGroup);
        }

        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name,
                mFileEditingController.GetUniquePinName(LocalizedStrings.PinGroupDefaultName, true));
        }

        #region "Paste Conversion"

        private static string GetName(XmlNode data)
        {
            string dataLocalName = data.LocalName;
            if (dataLocalName == PinMapXmlNodes.PinGroup
                || dataLocalName == PinMapXmlNodes.DUTPin
                || dataLocalName == PinMapXmlNodes.SystemPin)
            {
                return PinMapEditingModel.GetAttributeValueOrEmptyString(data, PinMapXmlAttributes.name);
            }
            else if (data.LocalName == PinMapXmlNodes.PinReference)
            {
                return PinMapEditingModel.GetAttributeValueOrEmptyString(data, PinMapXmlAttributes.pin);
            }
            return string.Empty;
        }

        /// <summary>
        /// Determines whether the given XML node type can be pasted to this node type.
        /// This implementation accepts only pin group, pin, pin reference, or a comment.
        /// </summary>
        protected override bool CanPasteAsChild(System.Xml.XmlNode data)
        {
            if (data != null)
            {
                if (data.LocalName == PinMapXmlNodes.Comment
                    || data.LocalName == PinMapXmlNodes.PinReference
                    || data.LocalName == PinMapXmlNodes.PinGroup
                    || data.LocalName == PinMapXmlNodes.DUTPin
                    || data.LocalName == PinMapXmlNodes.SystemPin)
                {
                    string name = GetName(data);
                    foreach (XmlNode child in Node.ChildNodes)
                    {
                        if (data != child && data.LocalName != PinMapXmlNodes.Comment
                            && name == PinMapEditingModel.GetAttributeValueOrEmptyString(child, PinMapXmlAttributes.pin))
                            return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Converts the given XML node, if necessary, based on the context.  For example, a pin node pasted into a
        /// pin group must be converted to a pin reference node.
        /// This implementation converts only pins and pin groups.
        /// </summary>
        /// <param name="data">The node in its original form.</param>
        /// <returns>The node after conversion, if necessary.</returns>
        protected override XmlNode ConvertForPasteAsChild(XmlNode data, out bool mustBeNewObject)
        {
            string dataLocalName = data.LocalName;
            if (dataLocalName == PinMapXmlNodes.PinGroup
                || dataLocalName == PinMapXmlNodes.DUTPin
                || dataLocalName == PinMapXmlNodes.SystemPin)
            {
                string name = PinMapEditingModel.GetAttributeValueOrEmptyString(data, PinMapXmlAttributes.name);
                XmlNode result = CreateElement(PinMapXmlNodes.PinReference);
                result.Attributes[PinMapXmlAttributes.pin].Value = name;
                mustBeNewObject = true;
                return result;
            }
            mustBeNewObject = false;
            return data;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddPinReferencesHere;
            }
        }

        #endregion

        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.PinReference,
                new EventHandler(OnInsertPinReference));

            return result;
        }

        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertPinReference(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.PinReference, null);
        }
        #endregion

        /// <override/>
        public override string DisplayName
        {
            get
            {
                string name = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
                return name.Length == 0 ? LocalizedStrings.UnnamedPinGroup : name;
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
    }

    /// <summary>
    /// Controls editing of pin reference nodes in the pin map.
    /// </summary>
    class PinReferenceNodeEditor : NodeEditor
    {
        /// <override/>
        public override bool CanCut(bool justDelete)
        {
            return true;
        }

        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.pin, String.Empty);
        }

        /// <override/>
        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);

            HideField(NodeFields.DUTPin);
            ShowField(NodeFields.PinReference);
        }

        /// <override/>
        public override string DisplayName
        {
            get
            {
                string pinName = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.pin);
                return pinName.Length == 0 ? LocalizedStrings.UnspecifiedPinName : pinName;
            }
        }

        /// <override/>
        public override NodeFields DisplayNameEditField
        {
            get
            {
                return NodeFields.PinReference;
            }
        }
    }
}
