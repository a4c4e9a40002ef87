/*
 * Keeps one pin map document in the editing model and carries each user action through to it. Undo
 * works on whole-document snapshots: mUndoRecords holds one record per committed step, mUndoIndex
 * points at the record that matches the current document, and mSavedUndoIndex points at the record
 * that matches the file on disk, so Modified only compares the two indexes. An edit goes through
 * CommitEdit, and undo, redo and typed XML go through SetDocument. Each of these puts back the
 * insert placeholders, records or restores the document, and then rebuilds every view. Until New
 * or Load runs there are no undo records, so New or Load has to come first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.InstrumentLibrary;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Runs every user action on the edited pin map file through the editing model: files, undo and redo
    /// (whole-document snapshots in UndoRecords), the XML text, selection and the edit panel, menus and the clipboard.
    /// After every change each view is updated.
    /// </summary>
    class FileEditingController : IFileEditingController, IDisposable
    {
        #region Fields

        /// <summary>
        /// The empty pin map that New starts from, and that Load uses when the file does not exist.
        /// </summary>
        private const string NewPinMapXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><PinMap><Instruments /><Pins /><PinGroups /><Sites /><Relays />" +
            "<RelayGroups /><RelayConfigurations /><Connections /></PinMap>";

        private readonly IPinMapEditingModel mModel;
        private readonly List<IFileView> mFileViews = new List<IFileView>();
        private readonly Dictionary<string, ContextMenuStrip> mContextMenuStrips = new Dictionary<string, ContextMenuStrip>();
        /// <summary>
        /// Index 0 is the document as started or loaded; each later record is one committed edit or
        /// one typed XML change.
        /// </summary>
        private readonly List<UndoRecord> mUndoRecords = new List<UndoRecord>();
        private int mUndoIndex;
        /// <summary>
        /// Set to -1 once the saved record has been dropped, so no later index can equal it and
        /// Modified stays true until the next save.
        /// </summary>
        private int mSavedUndoIndex;
        private XmlNode mSelectedNode;
        /// <summary>
        /// The editor whose panel is shown in the container; UpdateViews refreshes it only while it
        /// is still this instance.
        /// </summary>
        private NodeEditor mSelectedNodeEditor;
        private Control mNodeEditingViewContainer;

        // While the views are updated, the selections a rebuilt tree goes through are not the user's.
        private bool mUpdatingViews;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Path and AbsolutePath empty, so IsNew is true. With no undo records, Modified is
        /// false, CanUndo and CanRedo are false, and the XML selection reads 0.
        /// </summary>
        public FileEditingController(IPinMapEditingModel model, ModelLibrary modelLibrary)
        {
            mModel = model;
            ModelLibrary = modelLibrary;
            Path = string.Empty;
            AbsolutePath = string.Empty;
        }

        #endregion

        #region Properties

        public string Path { get; private set; }
        public string AbsolutePath { get; private set; }
        public IPinMapEditingModel IPinMapEditingModel
        {
            get { return mModel; }
        }
        public ModelLibrary ModelLibrary { get; private set; }
        /// <summary>
        /// Because only indexes are compared, undoing back to the saved step makes the file
        /// unmodified again.
        /// </summary>
        public bool Modified
        {
            get { return mUndoIndex != mSavedUndoIndex; }
        }
        public bool UserModified
        {
            get { return Modified; }
        }
        public bool DirectXmlEditPending { get; set; }
        public int XmlSelectionStart
        {
            // The Count check covers the time before New or Load has made the first record.
            get { return mUndoRecords.Count > 0 ? mUndoRecords[mUndoIndex].XmlSelectionStart : 0; }
        }
        public int XmlSelectionLength
        {
            get { return mUndoRecords.Count > 0 ? mUndoRecords[mUndoIndex].XmlSelectionLength : 0; }
        }

        public Control NodeEditingViewContainer
        {
            // Setting the container at once builds the panel for the node that is already
            // selected.
            set
            {
                mNodeEditingViewContainer = value;
                ShowEditPanel();
            }
        }

        /// <summary>Gets or sets the selected node; each selection shows its node editor's panel.</summary>
        public XmlNode SelectedNode
        {
            get { return mSelectedNode; }
            set
            {
                // Selecting the same node again does not rebuild its panel. Selections made while
                // UpdateViews runs (a tree reselecting nodes as it is rebuilt) are ignored.
                if (value != mSelectedNode && !mUpdatingViews)
                {
                    mSelectedNode = value;
                    ShowEditPanel();
                }
            }
        }

        #endregion

        #region Views

        public void AddFileView(IFileView fileView)
        {
            mFileViews.Add(fileView);
        }

        private void UpdateViews(bool isInitialUpdate, bool ensureSelectedTreeViewNodeIsVisible)
        {
            // The editor is captured first so the code can tell afterwards whether a view replaced
            // the panel during the update.
            NodeEditor panelEditor = mSelectedNodeEditor;
            mUpdatingViews = true;
            try
            {
                foreach (IFileView fileView in mFileViews)
                {
                    fileView.UpdateView(isInitialUpdate, ensureSelectedTreeViewNodeIsVisible);
                }
            }
            finally
            {
                // Clearing the flag in finally means a view that throws does not leave every later
                // selection ignored.
                mUpdatingViews = false;
            }
            // Only a panel that survived the update is refreshed from the changed document.
            if (panelEditor != null && panelEditor == mSelectedNodeEditor)
            {
                panelEditor.UpdateEditPanel();
            }
        }

        /// <summary>
        /// Rebuilds the edit panel for mSelectedNode: it disposes the old panel, creates a node
        /// editor, and docks its panel to fill the container. With nothing selected the container
        /// stays empty.
        /// </summary>
        private void ShowEditPanel()
        {
            if (mNodeEditingViewContainer == null)
            {
                return;
            }
            bool panelHadFocus = mNodeEditingViewContainer.ContainsFocus;
            // The controls are copied to a list first, because disposing a WinForms control
            // removes it from its parent's Controls while the loop is still walking that
            // collection.
            foreach (Control control in mNodeEditingViewContainer.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }
            mSelectedNodeEditor = null;
            if (mSelectedNode != null)
            {
                mSelectedNodeEditor = NodeEditor.Create(this, mSelectedNode);
                UserControl panel = mSelectedNodeEditor.GetEditPanel();
                panel.Dock = DockStyle.Fill;
                mNodeEditingViewContainer.Controls.Add(panel);
            }
            if (panelHadFocus)
            {
                // Keys keep reaching the editor when the focused control was in the panel made before.
                mNodeEditingViewContainer.Focus();
            }
        }

        /// <summary>
        /// Gives each element that takes children an insert placeholder as its last child,
        /// below the elements whose children the tree does not show.
        /// </summary>
        private void AddInsertHereNodes(XmlNode parent)
        {
            foreach (XmlNode child in parent.ChildNodes.Cast<XmlNode>().ToList())
            {
                // Text, comments and existing placeholders get no placeholder of their own.
                if (!(child is XmlElement) || child is InsertHereNode)
                {
                    continue;
                }
                // An element takes children when its node editor offers display text for inserting
                // a child.
                bool takesChildren = NodeEditor.Create(child, ModelLibrary).GetInsertChildNodeDisplayText != null;
                XmlNode insertHere = child.ChildNodes.OfType<InsertHereNode>().FirstOrDefault();
                // Appending a node that is already a child moves it to the end, so a placeholder
                // that has drifted away from the last position is reused, not duplicated.
                if (takesChildren && (insertHere == null || insertHere != child.LastChild))
                {
                    child.AppendChild(insertHere ?? new InsertHereNode(child.OwnerDocument));
                }
                else if (!takesChildren && insertHere != null)
                {
                    child.RemoveChild(insertHere);
                }
                // The recursion stops at these two instrument kinds, so their descendants get no
                // placeholders, though the instrument element itself can.
                if (child.LocalName != PinMapXmlNodes.NIDCPowerInstrument && child.LocalName != PinMapXmlNodes.NIModelBasedInstrument)
                {
                    AddInsertHereNodes(child);
                }
            }
        }

        #endregion

        #region File

        /// <summary>
        /// When updateViews is false the document is set up but the views are not redrawn yet.
        /// </summary>
        public void New(bool updateViews)
        {
            Path = string.Empty;
            AbsolutePath = string.Empty;
            StartDocument(NewPinMapXml, updateViews);
        }

        public void Load(string path, string absolutePath)
        {
            // A missing file opens as an empty pin map but keeps its path, so IsNew is false and
            // Save writes to that path.
            string xml = File.Exists(absolutePath) ? File.ReadAllText(absolutePath) : NewPinMapXml;
            Path = path;
            AbsolutePath = absolutePath;
            StartDocument(xml, true);
        }

        private void StartDocument(string xml, bool updateViews)
        {
            SetDocument(xml, null);
            DirectXmlEditPending = false;
            mUndoRecords.Clear();
            // The only record is both the current step and the saved step, so a fresh document is
            // unmodified and cannot be undone.
            mUndoRecords.Add(new UndoRecord(this, NodeFields.NotAField, null, EditType.Normal));
            mUndoIndex = 0;
            mSavedUndoIndex = 0;
            if (updateViews)
            {
                UpdateViews(true, false);
            }
        }

        public void Save(string path, string absolutePath)
        {
            File.WriteAllText(absolutePath, GetXml());
            Path = path;
            AbsolutePath = absolutePath;
            // The current step becomes the saved step; the views are then updated so they can show
            // the new path and the unmodified state.
            mSavedUndoIndex = mUndoIndex;
            UpdateViews(false, false);
        }

        public bool IsNew()
        {
            // AbsolutePath is empty only before the first Load or Save.
            return AbsolutePath.Length == 0;
        }

        public void DisplayError(string message)
        {
            MessageBox.Show(message, LocalizedStrings.PinMapEditor, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Gets the path relative to the folder of the pin map file; unchanged while the file is new.</summary>
        public string MakeAbsoluteFilePathRelativeToPinMap(string absolutePath)
        {
            if (IsNew())
            {
                return absolutePath;
            }
            // For example, with the pin map at C:\Maps\a.pinmap and the file at
            // C:\Maps\Inst\x.txt, MakeRelativeUri gives "Inst/x.txt", which becomes "Inst\x.txt"
            // on Windows. The unescape turns %20 back into spaces.
            Uri pinMapUri = new Uri(AbsolutePath);
            return Uri.UnescapeDataString(pinMapUri.MakeRelativeUri(new Uri(absolutePath)).ToString())
                .Replace('/', System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The first Resource of a model-based instrument is owned by the instrument's name: renames its owner
        /// from the old name to the new one.
        /// </summary>
        public static void UpdateFirstResourceNameOnModelBasedInstrument(XmlNode instrumentNode, string oldName, string newName)
        {
            if (instrumentNode.LocalName != PinMapXmlNodes.NIModelBasedInstrument)
            {
                return;
            }
            // Only the first Resource child is examined; a missing Resource or a missing owner
            // attribute gives null, and nothing changes.
            XmlAttribute owner = instrumentNode.ChildNodes.Cast<XmlNode>()
                .FirstOrDefault(child => child.LocalName == PinMapXmlNodes.NIModelBasedInstrumentResource)?.Attributes[PinMapXmlAttributes.resourceOwner];
            // A resource owned by any other name keeps its owner.
            if (owner != null && owner.Value == oldName)
            {
                owner.Value = newName;
            }
        }

        #endregion

        #region Edits and undo

        public XmlNode GetRootNode()
        {
            // Null when the model holds no document, for example after typed XML that is not a pin
            // map.
            return mModel.Document?.DocumentElement;
        }

        public void CommitEdit(NodeFields nodeField, List<int> selectionBeforeEdit, EditType editType)
        {
            // The placeholders are re-added first because the edit may have inserted an element
            // that takes children. The snapshot is then taken after the model is updated, and the
            // views are rebuilt after the snapshot.
            AddInsertHereNodes(GetRootNode());
            mModel.Update();
            AddUndoRecord(new UndoRecord(this, nodeField, selectionBeforeEdit, editType));
            UpdateViews(false, true);
            foreach (IFileView fileView in mFileViews)
            {
                // The second argument is true only for an insertion, so only then does the tree
                // start editing the new element's name.
                fileView.NotifyEndEdit(editType, editType == EditType.InsertionAndStartNameEditing);
            }
        }

        public bool CanUndo()
        {
            return mUndoIndex > 0;
        }

        public bool CanRedo()
        {
            return mUndoIndex < mUndoRecords.Count - 1;
        }

        public void Undo()
        {
            if (CanUndo())
            {
                // The selection comes from the record being undone, meaning the node that was
                // selected before that edit, so undo also brings that selection back.
                List<int> selection = mUndoRecords[mUndoIndex].SelectionLocationBeforeEdit;
                mUndoIndex--;
                Restore(mUndoRecords[mUndoIndex].Xml, selection);
            }
        }

        public void Redo()
        {
            if (CanRedo())
            {
                mUndoIndex++;
                // Redo selects the location recorded after the edit.
                Restore(mUndoRecords[mUndoIndex].Xml, mUndoRecords[mUndoIndex].SelectionLocation);
            }
        }

        /// <summary>
        /// mSavedUndoIndex is not touched here, so Modified follows whichever step the index
        /// reaches.
        /// </summary>
        private void Restore(string xml, List<int> selection)
        {
            SetDocument(xml, selection);
            UpdateViews(false, true);
        }

        /// <summary>Makes the XML text the document, with its insert placeholders, and selects the node at the location.</summary>
        private void SetDocument(string xml, List<int> selection)
        {
            mModel.SetXml(xml);
            if (GetRootNode() != null)
            {
                AddInsertHereNodes(GetRootNode());
            }
            // The field is set directly, past the SelectedNode guard, because the old node belongs
            // to the replaced document.
            mSelectedNode = UndoRecord.GetNodeAtLocation(GetRootNode(), selection);
            ShowEditPanel();
        }

        /// <summary>Adds the record of an edit as the last undo step; the steps that were undone are dropped.</summary>
        private void AddUndoRecord(UndoRecord record)
        {
            // Example: with 5 records and the index at 2, records 3 and 4 are removed, the new
            // record becomes 3, and the index moves to 3.
            mUndoRecords.RemoveRange(mUndoIndex + 1, mUndoRecords.Count - mUndoIndex - 1);
            mUndoRecords.Add(record);
            mUndoIndex++;
            // If the saved step was one of the removed records, for example saved at 2, undone to
            // 1, then edited, the index reaches 2 again while the disk still holds the dropped
            // record, so the saved index is set to -1.
            if (mSavedUndoIndex >= mUndoIndex)
            {
                mSavedUndoIndex = -1;
            }
        }

        #endregion

        #region XML text

        public string GetXml()
        {
            return mModel.GetXmlForEditing();
        }

        /// <summary>
        /// Makes the typed XML text the document as one undo step; text that is not a pin map
        /// leaves the model's FileError, and no document, until it is mended.
        /// </summary>
        public void EditXml(int selectionStartBeforeEdit, int selectionLengthBeforeEdit, string xml, int selectionStartAfterEdit, int selectionLengthAfterEdit)
        {
            // Line endings are normalized before comparing, so text that differs only in CRLF
            // against LF makes no undo step.
            if (xml.Replace("\r\n", "\n") == GetXml().Replace("\r\n", "\n"))
            {
                return;
            }
            // The location is read from the old document so the same position can be looked up in
            // the new one.
            List<int> selectionBeforeEdit = UndoRecord.GetNodeLocation(GetRootNode(), mSelectedNode);
            // The caret before typing is stored on the current record, so undoing back to it puts
            // the caret back too.
            mUndoRecords[mUndoIndex].XmlSelectionStart = selectionStartBeforeEdit;
            mUndoRecords[mUndoIndex].XmlSelectionLength = selectionLengthBeforeEdit;
            SetDocument(xml, selectionBeforeEdit);
            AddUndoRecord(new UndoRecord(this, NodeFields.NotAField, selectionBeforeEdit, EditType.Normal)
            {
                XmlSelectionStart = selectionStartAfterEdit,
                XmlSelectionLength = selectionLengthAfterEdit
            });
            UpdateViews(false, true);
        }

        #endregion

        #region Menus

        public ContextMenuStrip NewContextMenuStrip(string disposalKey)
        {
            // Only one menu lives per key: the earlier one is disposed when a new one is made, and
            // the rest are disposed with the controller.
            if (mContextMenuStrips.TryGetValue(disposalKey, out ContextMenuStrip earlierMenu))
            {
                earlierMenu.Dispose();
            }
            ContextMenuStrip menu = new ContextMenuStrip();
            mContextMenuStrips[disposalKey] = menu;
            return menu;
        }

        /// <summary>
        /// Gets the menu of the selected node: its insertion items, its parent's insertion items, its parent's
        /// conversion items unless it is a placeholder or a comment, and Cut, Copy, Paste and Delete as its node editor allows.
        /// </summary>
        public ContextMenuStrip GetContextMenu()
        {
            ContextMenuStrip menu = NewContextMenuStrip("FileEditingController:GetContextMenu");
            // With nothing selected the menu is returned empty.
            if (mSelectedNode == null)
            {
                return menu;
            }
            NodeEditor nodeEditor = NodeEditor.Create(this, mSelectedNode);
            AddMenuItems(menu, nodeEditor.GetInsertionMenuItems("FileEditingController:GetContextMenu:Insertion"));
            // Direct children of the root get no parent insertion or conversion items.
            if (mSelectedNode.ParentNode != GetRootNode())
            {
                AddMenuItems(menu, nodeEditor.GetParentInsertionActions("FileEditingController:GetContextMenu:ParentInsertion"));
                if (mSelectedNode.LocalName != PinMapXmlNodes.InsertHere && mSelectedNode.LocalName != PinMapXmlNodes.Comment)
                {
                    AddMenuItems(menu, nodeEditor.GetParentConversionActions("FileEditingController:GetContextMenu:ParentConversion"));
                }
            }
            // The separator is added only when some item sits above the clipboard commands.
            if (menu.Items.Count > 0)
            {
                menu.Items.Add(new ToolStripSeparator());
            }
            // The clipboard is read once, when the menu is built, to decide whether Paste is
            // enabled.
            XmlNode clipboardNode = GetClipboardNode();
            menu.Items.Add(LocalizedStrings.Cut, null, (o, args) => Cut(false)).Enabled = nodeEditor.CanCut(false);
            menu.Items.Add(LocalizedStrings.Copy, null, (o, args) => Copy()).Enabled = nodeEditor.CanCopy();
            // Paste is enabled only for a clipboard that parses to exactly one node the selected
            // node's editor accepts.
            menu.Items.Add(LocalizedStrings.Paste, null, (o, args) => Paste(null, true)).Enabled = clipboardNode != null && nodeEditor.CanPaste(clipboardNode);
            menu.Items.Add(LocalizedStrings.Delete, null, (o, args) => Cut(true)).Enabled = nodeEditor.CanCut(true);
            return menu;
        }

        private static void AddMenuItems(ContextMenuStrip menu, ContextMenuStrip items)
        {
            // A separator goes between two groups only when both of them have items.
            if (items.Items.Count > 0 && menu.Items.Count > 0)
            {
                menu.Items.Add(new ToolStripSeparator());
            }
            // The items are copied to a list first, because adding an item to another strip takes
            // it out of the strip it came from.
            foreach (ToolStripItem item in items.Items.Cast<ToolStripItem>().ToList())
            {
                menu.Items.Add(item);
            }
        }

        #endregion

        #region Clipboard

        /// <summary>Deletes the selected node, after putting it on the clipboard unless justDelete.</summary>
        public bool Cut(bool justDelete)
        {
            XmlNode node = mSelectedNode;
            if (node == null)
            {
                return false;
            }
            NodeEditor nodeEditor = NodeEditor.Create(this, node);
            // With justDelete false, a copy that fails stops the cut, so the node is not removed
            // without reaching the clipboard.
            if (!nodeEditor.CanCut(justDelete) || (!justDelete && !Copy()))
            {
                return false;
            }
            nodeEditor.ApplyEdit(NodeFields.NotAField, EditType.Normal, () =>
            {
                XmlNode parent = node.ParentNode;
                // The next sibling is preferred, then the previous one. If the chosen sibling is
                // no longer under the same parent after Delete, or there is none, the parent is
                // selected.
                XmlNode nextSelection = node.NextSibling ?? node.PreviousSibling;
                nodeEditor.Delete();
                SelectedNode = nextSelection?.ParentNode == parent ? nextSelection : parent;
            });
            return true;
        }

        /// <summary>Puts the selected node on the clipboard as XML text.</summary>
        public bool Copy()
        {
            if (mSelectedNode == null || !NodeEditor.Create(this, mSelectedNode).CanCopy())
            {
                return false;
            }
            XmlNode copy = mSelectedNode.CloneNode(true);
            // The clone is deep and loses its placeholders, so the clipboard holds only pin map
            // XML.
            InsertHereNode.RemoveAll(copy);
            Clipboard.SetText(copy.OuterXml);
            return true;
        }

        /// <summary>Reads the clipboard's node, without the namespace declaration its text carries, so it is written like the nodes around it.</summary>
        private XmlNode GetClipboardNode()
        {
            // Without a document there is nothing to create the fragment from.
            if (GetRootNode() == null || !Clipboard.ContainsText())
            {
                return null;
            }
            try
            {
                // The fragment belongs to the model's document, so its node can be inserted there
                // directly.
                XmlDocumentFragment fragment = mModel.Document.CreateDocumentFragment();
                fragment.InnerXml = Clipboard.GetText();
                (fragment.FirstChild as XmlElement)?.RemoveAttribute("xmlns");
                // Text with more than one top-level node, or none, is refused.
                return fragment.ChildNodes.Count == 1 ? fragment.FirstChild : null;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>Pastes the node, or the clipboard's, into or after the selected node as its node editor allows.</summary>
        public bool Paste(XmlNode dataToPaste, bool selectPastedNode)
        {
            // A null dataToPaste means the clipboard's node is used.
            XmlNode data = dataToPaste ?? GetClipboardNode();
            if (data == null || mSelectedNode == null)
            {
                return false;
            }
            NodeEditor nodeEditor = NodeEditor.Create(this, mSelectedNode);
            if (!nodeEditor.CanPaste(data))
            {
                return false;
            }
            nodeEditor.ApplyEdit(NodeFields.NotAField, EditType.Normal, () =>
            {
                // False pastes a copy and leaves the data where it was.
                XmlNode pasted = nodeEditor.Paste(data, false);
                if (selectPastedNode)
                {
                    SelectedNode = pasted;
                }
            });
            return true;
        }

        /// <summary>Moves or copies the source node into or after the target node.</summary>
        public void Drag(XmlNode source, XmlNode target, bool move)
        {
            // A node is never dropped onto itself or one of its own descendants, which would make
            // it its own ancestor.
            for (XmlNode node = target; node != null; node = node.ParentNode)
            {
                if (node == source)
                {
                    return;
                }
            }
            NodeEditor nodeEditor = NodeEditor.Create(this, target);
            nodeEditor.ApplyEdit(NodeFields.NotAField, EditType.Normal, () => SelectedNode = nodeEditor.Paste(source, move));
        }

        #endregion

        #region Unique names

        public string GetUniqueInstrumentName(string baseName, bool alwaysAppendNumber)
        {
            // Instruments, multiplexers and Switch Executive virtual devices all draw names from
            // the same set, the keys of the model's instrument types.
            return PinMapEditingModel.GetUniqueName(baseName, mModel.InstrumentTypes.Keys, alwaysAppendNumber);
        }

        public string GetUniqueMultiplexerName(string baseName, bool alwaysAppendNumber)
        {
            return GetUniqueInstrumentName(baseName, alwaysAppendNumber);
        }

        public string GetUniqueSwitchExecutiveVirtualDeviceName(string baseName, bool alwaysAppendNumber)
        {
            return GetUniqueInstrumentName(baseName, alwaysAppendNumber);
        }

        public string GetUniquePinName(string baseName, bool alwaysAppendNumber)
        {
            // DUT pins, system pins and pin groups share one set of names, so a pin cannot take a
            // group's name.
            return PinMapEditingModel.GetUniqueName(baseName, mModel.DUTPins.Concat(mModel.SystemPins).Concat(mModel.PinGroups), alwaysAppendNumber);
        }

        public string GetUniqueRelayName(string baseName, bool alwaysAppendNumber)
        {
            // Site relays, system relays and relay groups also share one set of names.
            return PinMapEditingModel.GetUniqueName(baseName, mModel.SiteRelays.Concat(mModel.SystemRelays).Concat(mModel.RelayGroups), alwaysAppendNumber);
        }

        public string GetUniqueRelayConfigurationName(string baseName, bool alwaysAppendNumber)
        {
            return PinMapEditingModel.GetUniqueName(baseName, mModel.RelayConfigurations, alwaysAppendNumber);
        }

        #endregion

        public void Dispose()
        {
            // Disposes every menu made through NewContextMenuStrip; the keys are cleared with
            // them.
            foreach (ContextMenuStrip menu in mContextMenuStrips.Values)
            {
                menu.Dispose();
            }
            mContextMenuStrips.Clear();
        }
    }
}
