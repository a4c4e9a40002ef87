using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Controls editing of the pins node in the pin map.
    /// </summary>
    class PinsNodeEditor : NodeEditor
    {
        /// <override/>
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip result = base.GetInsertionMenuItems(disposalKey);

            AddMenuItem(result, LocalizedStrings.DUTPin,
                new EventHandler(OnInsertDUTPin));
            AddMenuItem(result, LocalizedStrings.SystemPin,
                new EventHandler(OnInsertSystemPin));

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
                              || data.LocalName == PinMapXmlNodes.DUTPin
                              || data.LocalName == PinMapXmlNodes.SystemPin);

            return result;
        }

        /// <override/>
        public override string GetInsertChildNodeDisplayText
        {
            get
            {
                return LocalizedStrings.AddPinsHere;
            }
        }
        #region Context Menu Item Handlers

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertDUTPin(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.DUTPin, null);
        }

        /// <summary>
        /// Handles an insert menu command.
        /// </summary>
        /// <param name="o">The sender of the event.</param>
        /// <param name="args">The event arguments.</param>
        public virtual void OnInsertSystemPin(object o, EventArgs args)
        {
            InsertElement(PinMapXmlNodes.SystemPin, null);
        }
        #endregion
    }

    /// <summary>
    /// Base class for editing pin nodes.
    /// </summary>
    class PinNodeEditor : NodeEditor
    {
        /// <override/>
        public override bool CanCut(bool justDelete)
        {
            return true;
        }

        protected override void OnDelete()
        {
            string nameOfPinBeingDeleted = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
            DeleteNodes(node =>
            {
                string localName = node.LocalName;
                if (localName == PinMapXmlNodes.PinReference
                    || localName == PinMapXmlNodes.Connection
                    || localName == PinMapXmlNodes.SystemConnection
                    || localName == PinMapXmlNodes.MultiplexedDUTPinRoute)
                {
                    if (PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.pin) == nameOfPinBeingDeleted)
                        return true;
                }
                return false;
            });
        }
    }

    /// <summary>
    /// Controls editing of a pin node in the pin map.
    /// </summary>
    class DUTPinNodeEditor : PinNodeEditor
    {
        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name,
                mFileEditingController.GetUniquePinName(LocalizedStrings.DUTPinDefaultName, true));
        }
    }

    /// <summary>
    /// Controls editing of a pin node in the pin map.
    /// </summary>
    class SystemPinNodeEditor : PinNodeEditor
    {
        /// <override/>
        protected override void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
            CreateAttribute(xmlNode, PinMapXmlAttributes.name,
                            mFileEditingController.GetUniquePinName(LocalizedStrings.SystemPinDefaultName, true));
        }
    }
}
