using System;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region InsertHereNodeEditor Source
    /// <summary>
    /// Derivation of NodeEditor for the placeholder node used to insert children
    /// </summary>
    class InsertHereNodeEditor : NodeEditor
    {
        public override string DisplayName
        {
            get
            {
                return NodeEditor.Create(mFileEditingController, Node.ParentNode, false, ModelLibrary, null).GetInsertChildNodeDisplayText;
            }
        }

        public override bool CanCopy()
        {
            return false;
        }
    }
    #endregion

    #region InstrumentsNodeEditor Source
    /// <summary>
    /// Derivation of NodeEditor for editing the instruments container node
    /// </summary>
    class InstrumentsNodeEditor : NodeEditor
    {
        public override ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            EventHandler GetEventHandlerForInsert(string element)
            {
                return (o, args) => InsertElement(element, null);
            }

            ContextMenuStrip ctxMenu = base.GetInsertionMenuItems(disposalKey);
            bool modelBasedInstrumentsAvailable = ModelLibrary != null && ModelLibrary.ModelBasedInstrumentAreAvailable;
            foreach (InstrumentTypeInfo instrumentType in GetInstrumentTypeInfoForInsertInstrument(this.SwitchMode))
            {
                //model-based instruments are only offered when they are available
                if (instrumentType.PinMapXmlNode != PinMapXmlNodes.NIModelBasedInstrument || modelBasedInstrumentsAvailable)
                {
                    AddMenuItem(ctxMenu, instrumentType.Name, GetEventHandlerForInsert(instrumentType.PinMapXmlNode));
                }
            }
            return ctxMenu;
        }

        public override ContextMenuStrip GetConversionMenuItems(string disposalKey)
        {
            EventHandler GetEventHandlerForConversion(string element)
            {
                return (o, args) => ConvertInstrumentTypeOfSelectedNode(element, null);
            }

            ContextMenuStrip ctxMenu = base.GetConversionMenuItems(disposalKey);
            foreach (InstrumentTypeInfo instrumentType in GetInstrumentTypeInfoForAllInstruments(this.SwitchMode))
            {
                AddMenuItem(ctxMenu, instrumentType.Name, GetEventHandlerForConversion(instrumentType.PinMapXmlNode));
            }
            return ctxMenu;
        }

        public override bool CanCopy()
        {
            return false;
        }

        protected override bool CanPasteAsChild(XmlNode data)
        {
            if (data == null) return false;

            return (
                (data.LocalName == PinMapXmlNodes.Comment) ||
                PinMapXmlNodes.IsInstrument(data.LocalName) ||
                PinMapXmlNodes.IsMultiplexer(data.LocalName) ||
                PinMapXmlNodes.IsSwitchExecutiveVirtualDevice(data.LocalName)
            );
        }

        /// <summary>Gets the display text for inserting a sub-element.</summary>
        public override string GetInsertChildNodeDisplayText
        {
            get { return LocalizedStrings.AddInstrumentsHere; }
        }
    }
    #endregion

    #region InstrumentNodeEditor Source
    /// <summary>
    /// Derivation of NodeEditor for editing instrument nodes
    /// </summary>
    class InstrumentNodeEditor : NodeEditor
    {
        public override bool CanCut(bool justDelete)
        {
            return true;
        }

        public override string DisplayName
        {
            get
            {
                String instrumentTypeName = Node.LocalName;
                String nameAttribute = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);

                if (instrumentTypeName == PinMapXmlNodes.Instrument)
                {
                    instrumentTypeName = LocalizedStrings.CustomInstrument;
                }
                else if (instrumentTypeName == PinMapXmlNodes.NIRelayDriverModule)
                {
                    instrumentTypeName = LocalizedStrings.NIRelayDriver;
                }
                else if (instrumentTypeName == PinMapXmlNodes.NIDAQmxTask)
                {
                    instrumentTypeName = LocalizedStrings.NIDAQmx;
                }
                else if (instrumentTypeName == PinMapXmlNodes.NISwitchExecutiveVirtualDevice)
                {
                    instrumentTypeName = LocalizedStrings.SwitchExecutive;
                }
                else
                {
                    if (instrumentTypeName.EndsWith(PinMapXmlNodes.InstrumentSuffix))
                    {
                        instrumentTypeName = instrumentTypeName.Remove(instrumentTypeName.Length - PinMapXmlNodes.InstrumentSuffix.Length);
                    }
                    instrumentTypeName = TextLocalizer.GetLocalizedStringFromPropertyName(instrumentTypeName);
                }
                if (nameAttribute.Length > 0)
                {
                    return nameAttribute + " {" + instrumentTypeName + "}";
                }
                else
                {
                    return instrumentTypeName;
                }
            }
        }

        protected override void OnDelete()
        {
            String instrumentBeingDeleted = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);

            // remove connections to the instrument being deleted
            DeleteNodes(node => {
                String localName = node.LocalName;
                if (localName == PinMapXmlNodes.Connection ||
                    localName == PinMapXmlNodes.SystemConnection ||
                    localName == PinMapXmlNodes.MultiplexedConnection ||
                    localName == PinMapXmlNodes.SwitchExecutiveConnection)
                {
                    if (PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.instrument) ==
                    instrumentBeingDeleted)
                    {
                        return true;
                    }
                }
                if (localName == PinMapXmlNodes.RelayConnection ||
                    localName == PinMapXmlNodes.SystemRelayConnection
                    )
                {
                    if (PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.relayDriverModule) ==
                    instrumentBeingDeleted)
                    {
                        return true;
                    }
                }
                return false;
            });
        }

        protected override void Setup(bool insertingNewElement)
        {
            base.Setup(insertingNewElement);
            ShowField(NodeFields.InstrumentTypeSelector);
        }
    }
    #endregion
}
