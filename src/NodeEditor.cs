using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.InstrumentLibrary;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region NodeEditor Source
    /// <summary>
    /// Base of the editors of the pin map elements. An editor is made by Create for one node: it gives the
    /// node's tree text, its fields, menus and clipboard rules, and makes each change to the node as one undo step.
    /// </summary>
    class NodeEditor : INodeEditor
    {
        #region Fields

        /// <summary>The controller of the edited file; null for an editor made only to show the tree text.</summary>
        protected IFileEditingController mFileEditingController;

        /// <summary>The edit panel, made on first use.</summary>
        protected UserControl mEditPanel;

        private readonly List<NodeFields> mShownFields = new List<NodeFields>();

        // True while an existing element is set up: showing an element does not change it.
        private bool mSettingUpExistingElement;

        #endregion

        #region Creation

        /// <summary>Makes the editor of a node of the edited file.</summary>
        internal static NodeEditor Create(IFileEditingController controller, XmlNode node)
        {
            return Create(controller, node, false, controller.ModelLibrary, null);
        }

        /// <summary>Makes an editor without controller, which serves only to show the node in the tree.</summary>
        internal static NodeEditor Create(XmlNode node, ModelLibrary modelLibrary)
        {
            return Create(null, node, false, modelLibrary, null);
        }

        /// <summary>Makes the editor of a node, binds it and runs its Setup.</summary>
        /// <param name="controller">The controller of the edited file, or null</param>
        /// <param name="node">The edited node</param>
        /// <param name="insertingNewElement">True when the node is being inserted</param>
        /// <param name="modelLibrary">The instrument model library</param>
        /// <param name="switchMode">The topology mode; null for the mode of the edited file</param>
        internal static NodeEditor Create(IFileEditingController controller, XmlNode node, bool insertingNewElement,
            ModelLibrary modelLibrary, SwitchMode? switchMode)
        {
            NodeEditor editor = CreateForElement(node.LocalName);
            editor.Node = node;
            editor.mFileEditingController = controller;
            editor.ModelLibrary = modelLibrary;
            editor.SwitchMode = switchMode ?? controller?.IPinMapEditingModel.SwitchMode ?? SwitchMode.Normal;
            editor.mSettingUpExistingElement = !insertingNewElement;
            editor.Setup(insertingNewElement);
            editor.mSettingUpExistingElement = false;
            return editor;
        }

        private static NodeEditor CreateForElement(string localName)
        {
            switch (localName)
            {
                case "#comment": return new CommentNodeEditor();
                case "InsertHere": return new InsertHereNodeEditor();
                case "Instruments": return new InstrumentsNodeEditor();
                case "Instrument": return new CustomInstrumentNodeEditor();
                case "NIDCPowerInstrument": return new NIDCPowerInstrumentNodeEditor();
                case "NIHSDIOInstrument": return new NIHSDIOInstrumentNodeEditor();
                case "NIDigitalPatternInstrument": return new NIDigitalPatternInstrumentNodeEditor();
                case "NIRFSAInstrument": return new NIRFSAInstrumentNodeEditor();
                case "NIRFSGInstrument": return new NIRFSGInstrumentNodeEditor();
                case "NIVSTInstrument": return new NIVSTInstrumentNodeEditor();
                case "NIRFPMInstrument": return new NIRFPMInstrumentNodeEditor();
                case "NIModelBasedInstrument": return new NIModelBasedInstrumentNodeEditor();
                case "NIDmmInstrument": return new NIDmmInstrumentNodeEditor();
                case "NIScopeInstrument": return new NIScopeInstrumentNodeEditor();
                case "NIFGenInstrument": return new NIFGenInstrumentNodeEditor();
                case "NIDAQmxTask": return new NIDAQmxTaskNodeEditor();
                case "NIRelayDriverModule": return new NIRelayDriverModuleNodeEditor();
                case "NI5530RFPortModule": return new NI5530RFPortModuleNodeEditor();
                case "Multiplexer": return new MultiplexerNodeEditor();
                case "NISwitchExecutiveVirtualDevice": return new NISwitchExecutiveVirtualDeviceEditor();
                case "Channel": return new ChannelNodeEditor();
                case "ChannelGroup": return new ChannelGroupNodeEditor();
                case "Sites": return new SitesNodeEditor();
                case "Site": return new SiteNodeEditor();
                case "Pins": return new PinsNodeEditor();
                case "DUTPin": return new DUTPinNodeEditor();
                case "SystemPin": return new SystemPinNodeEditor();
                case "PinGroups": return new PinGroupsNodeEditor();
                case "PinGroup": return new PinGroupNodeEditor();
                case "PinReference": return new PinReferenceNodeEditor();
                case "Relays": return new RelaysNodeEditor();
                case "SiteRelay": return new SiteRelayNodeEditor();
                case "SystemRelay": return new SystemRelayNodeEditor();
                case "RelayGroups": return new RelayGroupsNodeEditor();
                case "RelayGroup": return new RelayGroupNodeEditor();
                case "RelayReference": return new RelayReferenceNodeEditor();
                case "RelayConfigurations": return new RelayConfigurationsNodeEditor();
                case "RelayConfiguration": return new RelayConfigurationNodeEditor();
                case "RelayPosition": return new RelayPositionNodeEditor();
                case "Connections": return new ConnectionsNodeEditor();
                case "Connection": return new ConnectionNodeEditor(false);
                case "SystemConnection": return new SystemConnectionNodeEditor(false);
                case "MultiplexedConnection": return new MultiplexedConnectionNodeEditor();
                case "MultiplexedDUTPinRoute": return new MultiplexedDUTPinRouteNodeEditor(false);
                case "SwitchExecutiveConnection": return new SwitchExecutiveConnectionNodeEditor(false);
                case "RelayConnection": return new RelayConnectionNodeEditor();
                case "SystemRelayConnection": return new SystemRelayConnectionNodeEditor();
                default: return new UnsupportedNodeEditor();
            }
        }

        #endregion

        #region Context

        /// <summary>Gets the edited node.</summary>
        public XmlNode Node { get; private set; }

        /// <summary>Gets the controller of the edited file, or null.</summary>
        public IFileEditingController IFileEditingController
        {
            get { return mFileEditingController; }
        }

        /// <summary>Gets the editing model of the edited file.</summary>
        protected IPinMapEditingModel IPinMapEditingModel
        {
            get { return mFileEditingController.IPinMapEditingModel; }
        }

        /// <summary>Gets the instrument model library, or null.</summary>
        public ModelLibrary ModelLibrary { get; private set; }

        /// <summary>Gets the topology mode.</summary>
        protected SwitchMode SwitchMode { get; private set; }

        /// <summary>Gets the fields the edit panel shows, in order.</summary>
        internal IEnumerable<NodeFields> ShownFields
        {
            get { return mShownFields; }
        }

        #endregion

        #region Display

        /// <summary>Gets the tree text of the node: by default its name, if it has one, and its localized element name.</summary>
        public virtual string DisplayName
        {
            get
            {
                string name = PinMapEditingModel.GetAttributeValueOrEmptyString(Node, PinMapXmlAttributes.name);
                string elementName = TextLocalizer.GetLocalizedStringFromPropertyName(Node.LocalName);
                return name.Length > 0 ? name + " {" + elementName + "}" : elementName;
            }
        }

        /// <summary>Gets the text of the placeholder from which children are inserted; null when none can be.</summary>
        public virtual string GetInsertChildNodeDisplayText
        {
            get { return null; }
        }

        /// <summary>Gets the field that the tree edits when the node is renamed.</summary>
        public virtual NodeFields DisplayNameEditField
        {
            get { return mShownFields.Contains(NodeFields.Name) ? NodeFields.Name : NodeFields.NotAField; }
        }

        /// <summary>Gets whether the node can be renamed in the tree.</summary>
        internal bool CanEditDisplayName
        {
            get { return DisplayNameEditField != NodeFields.NotAField; }
        }

        /// <summary>Gets whether the node can hold children, and so is expanded after an insertion.</summary>
        internal bool ExpandedByDefault
        {
            get { return GetInsertChildNodeDisplayText != null; }
        }

        #endregion

        #region Fields

        /// <summary>Shows the field of each attribute the element has.</summary>
        protected virtual void Setup(bool insertingNewElement)
        {
            mShownFields.Clear();
            if (Node.Attributes == null)
            {
                return;
            }
            foreach (XmlAttribute attribute in Node.Attributes)
            {
                NodeFields field = PinMapXmlAttributes.ToNodeField(attribute.LocalName);
                if (attribute.LocalName == PinMapXmlAttributes.pin)
                {
                    field = NodeFields.DUTPin;
                }
                else if (attribute.LocalName == PinMapXmlAttributes.relay)
                {
                    field = NodeFields.SiteRelay;
                }
                else if (attribute.LocalName == PinMapXmlAttributes.siteNumber)
                {
                    field = NodeFields.SiteNumber;
                }
                if (field != NodeFields.NotAField)
                {
                    ShowField(field);
                }
            }
        }

        protected void ShowField(NodeFields field)
        {
            if (!mShownFields.Contains(field))
            {
                mShownFields.Add(field);
            }
        }

        protected void HideField(NodeFields field)
        {
            mShownFields.Remove(field);
        }

        /// <summary>Gets the editable value of a field.</summary>
        public string GetFieldDisplayValue(NodeFields field)
        {
            switch (field)
            {
                case NodeFields.Comment:
                    return Node.Value;
                case NodeFields.NumberOfSites:
                    return Node.ChildNodes.Cast<XmlNode>().Count(child => child.LocalName == PinMapXmlNodes.Site).ToString();
                case NodeFields.InstrumentTypeSelector:
                    return GetInstrumentTypeInfoForAllInstruments(SwitchMode)
                        .FirstOrDefault(info => info.PinMapXmlNode == Node.LocalName)?.Name ?? Node.LocalName;
            }
            string attribute = PinMapXmlAttributes.FromNodeField(field);
            return attribute == null ? string.Empty : PinMapEditingModel.GetAttributeValueOrEmptyString(Node, attribute);
        }

        /// <summary>
        /// Gets the values a user may choose for a field, or null where any text may be typed.
        /// For a menu, an empty list gives the item "-", which changes nothing.
        /// </summary>
        internal IEnumerable<string> GetPossibleDisplayValues(NodeFields field, bool forMenu)
        {
            List<string> values = GetPossibleValues(field)?.ToList();
            if (values != null && forMenu && values.Count == 0)
            {
                values.Add("-");
            }
            return values;
        }

        private IEnumerable<string> GetPossibleValues(NodeFields field)
        {
            IPinMapEditingModel model = mFileEditingController?.IPinMapEditingModel;
            if (model == null)
            {
                return null;
            }
            IEnumerable<string> InstrumentsOfType(Func<string, bool> isOfType)
            {
                return model.InstrumentTypes.Where(pair => isOfType(pair.Value)).Select(pair => pair.Key);
            }
            string ownName = PinMapEditingModel.GetAttributeValueOrEmptyString(Node.ParentNode, PinMapXmlAttributes.name);
            switch (field)
            {
                case NodeFields.Instrument:
                    return InstrumentsOfType(PinMapXmlNodes.IsInstrument);
                case NodeFields.RelayDriverModule:
                    return InstrumentsOfType(type => type == PinMapXmlNodes.NIRelayDriverModule);
                case NodeFields.Multiplexer:
                    return InstrumentsOfType(PinMapXmlNodes.IsMultiplexer);
                case NodeFields.SwitchExecutiveVirtualDevice:
                    return InstrumentsOfType(PinMapXmlNodes.IsSwitchExecutiveVirtualDevice);
                case NodeFields.DUTPin:
                    return model.DUTPins;
                case NodeFields.SystemPin:
                    return model.SystemPins;
                case NodeFields.PinReference:
                    return model.DUTPins.Concat(model.SystemPins).Concat(model.PinGroups.Where(name => name != ownName));
                case NodeFields.SiteRelay:
                    return model.SiteRelays;
                case NodeFields.SystemRelay:
                    return model.SystemRelays;
                case NodeFields.RelayReference:
                    return model.SiteRelays.Concat(model.SystemRelays).Concat(model.RelayGroups.Where(name => name != ownName));
                case NodeFields.RelayPositionRelay:
                    return model.SiteRelays.Concat(model.SystemRelays).Concat(model.RelayGroups);
                case NodeFields.RelayPositionPositionState:
                    return Enum.GetNames(typeof(RelayState));
                case NodeFields.SiteNumber:
                    return Node.OwnerDocument.SelectNodes("//*[local-name()='Site']/@siteNumber").Cast<XmlNode>().Select(site => site.Value);
                case NodeFields.InstrumentModel:
                    return ModelLibrary?.ModelNames;
                case NodeFields.InstrumentTypeSelector:
                    return GetInstrumentTypeInfoForAllInstruments(SwitchMode).Select(info => info.Name);
            }
            return null;
        }

        /// <summary>Sets a field to a value as one undo step, then calls OnFieldValueChange.</summary>
        /// <param name="sourceControl">The control the value was typed in, or null</param>
        /// <param name="field">The field</param>
        /// <param name="value">The new value</param>
        /// <param name="ensureSelectedNodeIsVisible">True to scroll the selected tree node into view</param>
        internal void SetFieldValue(Control sourceControl, NodeFields field, string value, bool ensureSelectedNodeIsVisible)
        {
            if (field == NodeFields.InstrumentTypeSelector)
            {
                InstrumentTypeInfo type = GetInstrumentTypeInfoForAllInstruments(SwitchMode).FirstOrDefault(info => info.Name == value);
                if (type != null && type.PinMapXmlNode != Node.LocalName)
                {
                    ConvertInstrumentTypeOfSelectedNode(type.PinMapXmlNode, Node);
                }
                return;
            }
            if (field == NodeFields.NumberOfSites && !int.TryParse(value, out _))
            {
                UpdateEditPanel();
                return;
            }
            ApplyEdit(field, EditType.Normal, () =>
            {
                if (field == NodeFields.Comment)
                {
                    Node.Value = value;
                }
                else if (field == NodeFields.NumberOfSites)
                {
                    SetNumberOfSites(Math.Max(0, int.Parse(value)));
                }
                else
                {
                    string oldValue = GetFieldDisplayValue(field);
                    SetOrCreateAttribute(Node, PinMapXmlAttributes.FromNodeField(field), value);
                    if (field == NodeFields.Name)
                    {
                        FileEditingController.UpdateFirstResourceNameOnModelBasedInstrument(Node, oldValue, value);
                    }
                }
                OnFieldValueChange(field, value);
            });
        }

        /// <summary>Called after a field was set, within the same undo step.</summary>
        protected virtual void OnFieldValueChange(NodeFields nodeField, string value)
        {
        }

        private void SetNumberOfSites(int count)
        {
            List<XmlNode> sites = Node.ChildNodes.Cast<XmlNode>().Where(child => child.LocalName == PinMapXmlNodes.Site).ToList();
            for (int i = sites.Count; i < count; i++)
            {
                XmlNode site = NewElement(PinMapXmlNodes.Site);
                Node.InsertBefore(site, sites.Count > 0 ? sites[sites.Count - 1].NextSibling : Node.FirstChild);
                sites.Add(site);
            }
            for (int i = sites.Count - 1; i >= count; i--)
            {
                Node.RemoveChild(sites[i]);
            }
            RenumberSites(Node);
        }

        #endregion

        #region Attributes and elements

        /// <summary>Creates the default attributes of a new or converted element.</summary>
        protected virtual void CreateAttributes(XmlNode xmlNode, bool insertingNewElement)
        {
        }

        /// <summary>Adds the attribute with the default value where the element lacks it.</summary>
        protected void CreateAttribute(XmlNode xmlNode, string attributeName, string defaultValue)
        {
            if (!mSettingUpExistingElement && xmlNode.Attributes[attributeName] == null)
            {
                SetOrCreateAttribute(xmlNode, attributeName, defaultValue);
            }
        }

        /// <summary>Keeps an optional attribute only while it has a value.</summary>
        protected void CreateAttributeOrRemoveIfEmpty(FieldUpdateContext updateContext, NodeFields nodeField)
        {
            string attributeName = PinMapXmlAttributes.FromNodeField(nodeField);
            if (updateContext == FieldUpdateContext.ForFieldValueChange && Node.Attributes[attributeName]?.Value.Length == 0)
            {
                RemoveAttribute(attributeName);
            }
        }

        protected void RemoveAttribute(string attributeName)
        {
            if (!mSettingUpExistingElement && attributeName != null)
            {
                Node.Attributes.RemoveNamedItem(attributeName);
            }
        }

        protected void SetOrCreateAttribute(XmlNode xmlNode, string attributeName, string value)
        {
            if (mSettingUpExistingElement)
            {
                return;
            }
            XmlAttribute attribute = xmlNode.Attributes[attributeName];
            if (attribute == null)
            {
                attribute = xmlNode.OwnerDocument.CreateAttribute(attributeName);
                xmlNode.Attributes.Append(attribute);
            }
            attribute.Value = value;
        }

        /// <summary>Joins two parts of a display name.</summary>
        protected static string Append(string a, string b, string separator)
        {
            if (string.IsNullOrEmpty(a))
            {
                return b ?? string.Empty;
            }
            return string.IsNullOrEmpty(b) ? a : a + separator + b;
        }

        /// <summary>Makes an element of the edited document with its default attributes.</summary>
        protected XmlNode CreateElement(string localName)
        {
            XmlNode element = NewElement(localName);
            BindEditorFor(element).CreateAttributes(element, true);
            return element;
        }

        /// <summary>Makes the editor of a new element, bound as this one is; the caller sets it up.</summary>
        private NodeEditor BindEditorFor(XmlNode element)
        {
            NodeEditor editor = CreateForElement(element.LocalName);
            editor.Node = element;
            editor.mFileEditingController = mFileEditingController;
            editor.ModelLibrary = ModelLibrary;
            editor.SwitchMode = SwitchMode;
            return editor;
        }

        private XmlNode NewElement(string localName)
        {
            XmlDocument document = Node.OwnerDocument;
            return document.CreateElement(localName, document.DocumentElement.NamespaceURI);
        }

        /// <summary>Adds a ChannelGroup whose channels are the range, or all the instrument's channels when the range is null.</summary>
        protected void CreateChannelGroupElement(XmlNode instrumentNode, string name, string groupRange)
        {
            if (!mSettingUpExistingElement)
            {
                PinMapEditingModel.AppendChannelGroup(instrumentNode, name, groupRange);
            }
        }

        /// <summary>Numbers the Site elements 0, 1, 2 … in order.</summary>
        protected void RenumberSites(XmlNode sitesNode)
        {
            int siteNumber = 0;
            foreach (XmlNode site in sitesNode.ChildNodes)
            {
                if (site.LocalName == PinMapXmlNodes.Site)
                {
                    SetOrCreateAttribute(site, PinMapXmlAttributes.siteNumber, (siteNumber++).ToString());
                }
            }
        }

        /// <summary>Finds the Sites element: the node itself or its ancestor.</summary>
        protected static XmlNode FindSitesNode(XmlNode node)
        {
            while (node != null && node.LocalName != PinMapXmlNodes.Sites)
            {
                node = node.ParentNode;
            }
            return node;
        }

        /// <summary>Adds RelayReference children in the order given and removes the named ones, as one undo step.</summary>
        public void AddAndRemoveRelayReferences(IEnumerable<string> relayReferencesToAdd, IEnumerable<string> relayReferencesToDelete)
        {
            AddAndRemoveReferences(NodeFields.RelayGroup, PinMapXmlNodes.RelayReference, PinMapXmlAttributes.relay, relayReferencesToAdd, relayReferencesToDelete);
        }

        /// <summary>Adds PinReference children in the order given and removes the named ones, as one undo step.</summary>
        public void AddAndRemovePinReferences(IEnumerable<string> pinReferencesToAdd, IEnumerable<string> pinReferencesToDelete)
        {
            AddAndRemoveReferences(NodeFields.PinGroup, PinMapXmlNodes.PinReference, PinMapXmlAttributes.pin, pinReferencesToAdd, pinReferencesToDelete);
        }

        private void AddAndRemoveReferences(NodeFields field, string referenceElement, string referenceAttribute,
            IEnumerable<string> referencesToAdd, IEnumerable<string> referencesToDelete)
        {
            ApplyEdit(field, EditType.Normal, () =>
            {
                foreach (XmlNode child in Node.ChildNodes.Cast<XmlNode>().ToList())
                {
                    if (child.LocalName == referenceElement &&
                        referencesToDelete.Contains(PinMapEditingModel.GetAttributeValueOrEmptyString(child, referenceAttribute)))
                    {
                        Node.RemoveChild(child);
                    }
                }
                XmlNode insertHere = Node.ChildNodes.Cast<XmlNode>().FirstOrDefault(child => child is InsertHereNode);
                foreach (string name in referencesToAdd)
                {
                    XmlNode reference = NewElement(referenceElement);
                    SetOrCreateAttribute(reference, referenceAttribute, name);
                    Node.InsertBefore(reference, insertHere);
                }
            });
        }

        /// <summary>Writes the propertyValue of a model-based instrument's UserData element, as one undo step.</summary>
        public void UpdateModelBasedInstrumentResourceProperty(XmlNode propertyNode, string propertyName, string propertyValue)
        {
            ApplyEdit(NodeFields.ModelBasedInstrumentResources, EditType.Normal,
                () => SetOrCreateAttribute(propertyNode, PinMapXmlAttributes.propertyValue, propertyValue));
        }

        #endregion

        #region Edits

        /// <summary>Makes a change to the document as one undo step.</summary>
        internal void ApplyEdit(NodeFields nodeField, EditType editType, Action edit)
        {
            List<int> selectionBeforeEdit = UndoRecord.GetNodeLocation(mFileEditingController.GetRootNode(), mFileEditingController.SelectedNode);
            edit();
            mFileEditingController.CommitEdit(nodeField, selectionBeforeEdit, editType);
        }

        /// <summary>
        /// Inserts a new element into this node, after the selected child or else before the insert placeholder,
        /// selects it and runs afterInsert, as one undo step after which the tree starts renaming it.
        /// </summary>
        protected void InsertElement(string localName, Action afterInsert)
        {
            ApplyEdit(NodeFields.NotAField, EditType.InsertionAndStartNameEditing, () =>
            {
                XmlNode element = localName == PinMapXmlNodes.Comment ? Node.OwnerDocument.CreateComment(string.Empty) : NewElement(localName);
                NodeEditor editor = BindEditorFor(element);
                editor.CreateAttributes(element, true);

                XmlNode selected = mFileEditingController.SelectedNode;
                if (selected != null && selected.ParentNode == Node && !(selected is InsertHereNode))
                {
                    Node.InsertAfter(element, selected);
                }
                else
                {
                    Node.InsertBefore(element, Node.ChildNodes.Cast<XmlNode>().FirstOrDefault(child => child is InsertHereNode));
                }
                editor.Setup(true);
                mFileEditingController.SelectedNode = element;
                afterInsert?.Invoke();
            });
        }

        /// <summary>Makes the selected instrument another kind; it keeps its name.</summary>
        protected void ConvertInstrumentTypeOfSelectedNode(string localName, XmlNode nodeToConvert)
        {
            XmlNode oldNode = nodeToConvert ?? mFileEditingController.SelectedNode;
            ApplyEdit(NodeFields.InstrumentTypeSelector, EditType.Normal, () =>
            {
                XmlNode element = NewElement(localName);
                NodeEditor editor = BindEditorFor(element);
                SetOrCreateAttribute(element, PinMapXmlAttributes.name, PinMapEditingModel.GetAttributeValueOrEmptyString(oldNode, PinMapXmlAttributes.name));
                editor.CreateAttributes(element, true);
                oldNode.ParentNode.ReplaceChild(element, oldNode);
                editor.Setup(true);
                mFileEditingController.SelectedNode = element;
            });
        }

        /// <summary>Deletes every node of the document that the predicate picks.</summary>
        protected void DeleteNodes(Predicate<XmlNode> shouldDelete)
        {
            foreach (XmlNode node in Node.OwnerDocument.SelectNodes("//*").Cast<XmlNode>().Where(node => shouldDelete(node)).ToList())
            {
                node.ParentNode?.RemoveChild(node);
            }
        }

        /// <summary>Cleans up what refers to the node before it is deleted.</summary>
        protected virtual void OnDelete()
        {
        }

        /// <summary>Deletes the node, after its clean-up.</summary>
        internal void Delete()
        {
            OnDelete();
            Node.ParentNode?.RemoveChild(Node);
        }

        #endregion

        #region Clipboard

        public virtual bool CanCopy()
        {
            return Node is XmlElement || Node is XmlComment;
        }

        public virtual bool CanCut(bool justDelete)
        {
            return false;
        }

        /// <summary>Whether data can be pasted here: as a child, or as a sibling after this node.</summary>
        internal bool CanPaste(XmlNode data)
        {
            return CanPasteAsChild(data) || (Node.ParentNode != null && Create(mFileEditingController, Node.ParentNode).CanPasteAsChild(data));
        }

        protected virtual bool CanPasteAsChild(XmlNode data)
        {
            return false;
        }

        /// <summary>Converts data for a paste into this node, e.g. a pin into a pin reference.</summary>
        protected virtual XmlNode ConvertForPasteAsChild(XmlNode data, out bool mustBeNewObject)
        {
            mustBeNewObject = false;
            return data;
        }

        /// <summary>
        /// Pastes data into this node, or after it into its parent, as CanPaste allows: a copy of it made unique,
        /// or on a move the node itself; data that is converted (a pin into a pin reference) leaves the source as it is.
        /// </summary>
        internal XmlNode Paste(XmlNode data, bool move)
        {
            NodeEditor target = CanPasteAsChild(data) ? this : Create(mFileEditingController, Node.ParentNode);
            XmlNode node = target.ConvertForPasteAsChild(data, out bool mustBeNewObject);
            if (!mustBeNewObject)
            {
                node = move ? node.ParentNode?.RemoveChild(node) ?? node : IPinMapEditingModel.CloneWithFixes(node);
            }
            if (node.OwnerDocument != Node.OwnerDocument)
            {
                node = Node.OwnerDocument.ImportNode(node, true);
            }
            if (target == this)
            {
                Node.InsertBefore(node, Node.ChildNodes.Cast<XmlNode>().FirstOrDefault(child => child is InsertHereNode));
            }
            else
            {
                Node.ParentNode.InsertAfter(node, Node);
            }
            return node;
        }

        #endregion

        #region Menus

        /// <summary>Gets the menu of the children that can be inserted; the base offers a comment.</summary>
        public virtual ContextMenuStrip GetInsertionMenuItems(string disposalKey)
        {
            ContextMenuStrip menu = mFileEditingController.NewContextMenuStrip(disposalKey);
            if (GetInsertChildNodeDisplayText != null)
            {
                AddMenuItem(menu, LocalizedStrings.Comment, (o, args) => InsertElement(PinMapXmlNodes.Comment, null));
            }
            return menu;
        }

        /// <summary>Gets the menu of the kinds a selected child can be converted to.</summary>
        public virtual ContextMenuStrip GetConversionMenuItems(string disposalKey)
        {
            return mFileEditingController.NewContextMenuStrip(disposalKey);
        }

        /// <summary>Gets the insertion menu of the node's parent (Alt+I).</summary>
        internal ContextMenuStrip GetParentInsertionActions(string disposalKey)
        {
            return Create(mFileEditingController, Node.ParentNode).GetInsertionMenuItems(disposalKey);
        }

        /// <summary>Gets the conversion menu of the node's parent (Alt+C).</summary>
        internal ContextMenuStrip GetParentConversionActions(string disposalKey)
        {
            return Create(mFileEditingController, Node.ParentNode).GetConversionMenuItems(disposalKey);
        }

        protected static void AddMenuItem(ContextMenuStrip menu, string text, EventHandler onClick)
        {
            menu.Items.Add(new ToolStripMenuItem(text, null, onClick));
        }

        /// <summary>Gets each instrument, multiplexer and virtual device kind offered for insertion.</summary>
        protected static IEnumerable<InstrumentTypeInfo> GetInstrumentTypeInfoForInsertInstrument(SwitchMode switchMode)
        {
            return GetInstrumentTypeInfoForAllInstruments(switchMode).Where(info =>
                info.PinMapXmlNode != PinMapXmlNodes.NISwitchExecutiveVirtualDevice || switchMode == SwitchMode.Matrix);
        }

        /// <summary>Gets each instrument, multiplexer and virtual device kind with its localized name.</summary>
        protected static IEnumerable<InstrumentTypeInfo> GetInstrumentTypeInfoForAllInstruments(SwitchMode switchMode)
        {
            return new[]
            {
                new InstrumentTypeInfo(LocalizedStrings.NIDCPower, PinMapXmlNodes.NIDCPowerInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIDigitalPattern, PinMapXmlNodes.NIDigitalPatternInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIDmm, PinMapXmlNodes.NIDmmInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIFGen, PinMapXmlNodes.NIFGenInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIHSDIO, PinMapXmlNodes.NIHSDIOInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIScope, PinMapXmlNodes.NIScopeInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIRFSA, PinMapXmlNodes.NIRFSAInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIRFSG, PinMapXmlNodes.NIRFSGInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIVST, PinMapXmlNodes.NIVSTInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NIRFPM, PinMapXmlNodes.NIRFPMInstrument),
                new InstrumentTypeInfo(LocalizedStrings.NI5530RFPortModule, PinMapXmlNodes.NI5530RFPortModule),
                new InstrumentTypeInfo(LocalizedStrings.NIDAQmx, PinMapXmlNodes.NIDAQmxTask),
                new InstrumentTypeInfo(LocalizedStrings.NIRelayDriver, PinMapXmlNodes.NIRelayDriverModule),
                new InstrumentTypeInfo(LocalizedStrings.ModelBasedInstrument, PinMapXmlNodes.NIModelBasedInstrument),
                new InstrumentTypeInfo(LocalizedStrings.CustomInstrument, PinMapXmlNodes.Instrument),
                new InstrumentTypeInfo(LocalizedStrings.Multiplexer, PinMapXmlNodes.Multiplexer),
                new InstrumentTypeInfo(LocalizedStrings.SwitchExecutive, PinMapXmlNodes.NISwitchExecutiveVirtualDevice)
            };
        }

        #endregion

        #region Panel

        /// <summary>Gets the edit panel: the insertion buttons and a row per shown field.</summary>
        public virtual UserControl GetEditPanel()
        {
            if (mEditPanel == null)
            {
                NodeEditPanel panel = new NodeEditPanel();
                panel.Populate(this);
                mEditPanel = panel;
            }
            return mEditPanel;
        }

        /// <summary>Shows the node as it is now after a change, in the edit panel made earlier.</summary>
        internal void UpdateEditPanel()
        {
            mSettingUpExistingElement = true;
            Setup(false);
            mSettingUpExistingElement = false;
            if (mEditPanel is NodeEditPanel panel)
            {
                panel.Populate(this);
            }
            else if (mEditPanel is ConnectionsEditor connectionsEditor)
            {
                connectionsEditor.Populate();
            }
        }

        #endregion
    }
    #endregion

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

            // remove connections to the instrument being deleted, and the routes through it as a multiplexer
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
                if (localName == PinMapXmlNodes.MultiplexedDUTPinRoute &&
                    PinMapEditingModel.GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.multiplexer) == instrumentBeingDeleted)
                {
                    return true;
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
