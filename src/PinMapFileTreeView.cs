/*
 * Mirrors an XML pin map document as a Windows Forms tree, where each TreeNode's Tag holds the
 * XmlNode it shows, and sends user actions back to an IFileEditingController. On each UpdateView
 * the control records which nodes were expanded and which visible row was on top. It then rebuilds
 * the tree from the controller's root node, keeping node collections whose children are unchanged
 * by reference, and reapplies expansion, selection and scroll position. Renaming, context menus,
 * keyboard shortcuts and drag and drop all work through a NodeEditor created for the affected
 * XmlNode. The controller property must be set before any of this runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    internal class PinMapFileTreeView : UserControl, IFileView
    {
        /// <summary>
        /// The controller drives this view through UpdateView and NotifyEndEdit, and nearly every
        /// handler below dereferences it, so it must be assigned before the first update or user
        /// input.
        /// </summary>
        public IFileEditingController IFileEditingController { get; set; }

        public PinMapFileTreeView()
        {
            InitializeComponent();

            // RebuildTree gives every node its own NodeFont that copies only the family and size
            // of this font, so this bold style does not reach node text directly.
            treeView.Font = new Font(treeView.Font.FontFamily, treeView.Font.Size, treeView.Font.Style | FontStyle.Bold);
        }

        /// <summary>
        /// Records the expanded nodes of one level, each with its sibling index, text and tagged
        /// XmlNode, and recurses only into expanded nodes, so children of a collapsed node are
        /// never saved. Returns null rather than an empty list when nothing at this level is
        /// expanded, and null for a null collection; RestoreExpansion treats both as nothing to
        /// restore.
        /// </summary>
        private static List<ExpandedNode> SaveExpansion(TreeNodeCollection nodes)
        {
            if (nodes == null)
            {
                return null;
            }

            List<ExpandedNode> result = new List<ExpandedNode>();

            for (int i = 0; i < nodes.Count; ++i)
            {
                TreeNode node = nodes[i];
                if (node.IsExpanded)
                {
                    ExpandedNode expandedNode = new ExpandedNode();
                    expandedNode.Index = i;
                    expandedNode.Text = node.Text;
                    expandedNode.XmlNode = node.Tag as XmlNode;
                    result.Add(expandedNode);
                    // The entry is added before its children are saved, so the list keeps sibling
                    // order. ExpandedChildren stays null when none of this node's children are
                    // expanded.
                    expandedNode.ExpandedChildren = SaveExpansion(node.Nodes);
                }
            }

            return result.Count > 0 ? result : null;
        }

        /// <summary>
        /// Expands the node at index only if its text equals the saved text, then restores the
        /// saved children below it. An index outside the collection returns false, so the radius
        /// search can probe both sides without its own bounds checks.
        /// </summary>
        private static bool RestoreExpansionAtIndex(TreeNodeCollection nodes, ExpandedNode expandedNode, int index, bool matchByObjectIdentityOnly)
        {
            if (index < 0 || index >= nodes.Count)
            {
                return false;
            }

            TreeNode node = nodes[index];
            if (node.Text == expandedNode.Text)
            {
                node.Expand();
                RestoreExpansion(node.Nodes, expandedNode.ExpandedChildren, matchByObjectIdentityOnly);
                return true;
            }

            return false;
        }

        /// <summary>
        /// For each saved entry, first looks for a sibling whose Tag is the very same XmlNode
        /// object. If none matches and matchByObjectIdentityOnly is false, it falls back to a node
        /// with the same text, trying the saved index first and then indexes ever farther from it.
        /// Entries with no match are dropped together with their saved children.
        /// </summary>
        private static void RestoreExpansion(TreeNodeCollection nodes, List<ExpandedNode> expansion, bool matchByObjectIdentityOnly)
        {
            if (nodes == null || expansion == null)
            {
                return;
            }

            foreach (ExpandedNode expandedNode in expansion)
            {
                bool expanded = false;
                if (expandedNode.XmlNode != null)
                {
                    // Search for node with matching XmlNode
                    foreach (TreeNode node in nodes)
                    {
                        if (object.ReferenceEquals(node.Tag as XmlNode, expandedNode.XmlNode))
                        {
                            node.Expand();
                            RestoreExpansion(node.Nodes, expandedNode.ExpandedChildren, matchByObjectIdentityOnly);
                            expanded = true;
                            break;
                        }
                    }
                }

                // If we didn't find an XmlNode match, search by name and position
                if (!expanded && !matchByObjectIdentityOnly)
                {
                    int expectedIndex = expandedNode.Index;

                    // Search for a name match at the index that this node was expanded at
                    if (!RestoreExpansionAtIndex(nodes, expandedNode, expectedIndex, matchByObjectIdentityOnly))
                    {
                        // Start searching at both ends of the list of sibling nodes
                        int maxRadiusToSearch = Math.Max(expectedIndex, nodes.Count - expectedIndex - 1); // Next index to be searched - above, below
                        // With 5 siblings and a saved index of 1, maxRadiusToSearch is max(1, 3) =
                        // 3, so the probes run 2, 0, then 3, -1 (rejected), then 4, -2 (rejected).
                        // This covers every sibling, trying the later one before the earlier one
                        // at each distance.
                        for (int radius = 1; radius <= maxRadiusToSearch; ++radius)
                        {
                            // Search for a name match at the next index away from the index that this node was expanded at
                            if (RestoreExpansionAtIndex(nodes, expandedNode, expectedIndex + radius, matchByObjectIdentityOnly) ||
                                RestoreExpansionAtIndex(nodes, expandedNode, expectedIndex - radius, matchByObjectIdentityOnly))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Countes the expanded nodes under this node, including this node.
        /// A node is considered expanded if none of its ancestors is collapsed,
        /// independent of its own isExpanded flag.
        /// </summary>
        private static int CountExpandedNodes(TreeNode node)
        {
            // Starts at 1 for the node itself and adds children only when the node is expanded, so
            // a collapsed node counts as one visible row however many descendants it has. For
            // example, an expanded node with two collapsed children gives 1 + 1 + 1 = 3.
            int count = 1;

            if (node.IsExpanded)
            {
                // efficiency of this implementation is N^2 where N is the
                // number of expanded nodes, but trees are usualy small
                // enough that it doesn't matter.

                foreach (TreeNode child in node.Nodes)
                {
                    count += CountExpandedNodes(child);
                }
            }

            return count;
        }

        /// <summary>
        /// Turns TopNode into its row number among the visible rows, counting from the first root
        /// node, by walking backwards: each earlier sibling adds its own visible row count and each
        /// parent adds one. Returns -1 when there is no top node, and NodeAtOffset then returns
        /// null. Example: if TopNode is the first child of the second root, and the first root is
        /// expanded with three collapsed children, the walk adds 1 for the parent, then 4 for the
        /// first root, giving 5.
        /// </summary>
        private int GetTopNodeIndex()
        {
            TreeNode node = treeView.TopNode;
            if (node == null)
            {
                return -1;
            }

            int index = 0;
            while (true)
            {
                if (node.PrevNode != null)
                {
                    // index of next sibling is at least 
                    // 1 + number of expanded nodes in this node
                    node = node.PrevNode;
                    index += CountExpandedNodes(node);
                }
                else if (node.Parent != null)
                {
                    node = node.Parent;
                    index++; // parent is expanded
                }
                else
                {
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Counts rows in the rebuilt tree to bring the row that was on top before the rebuild back
        /// to the top. If the tree is now too short for that row, the scroll position is left
        /// unchanged.
        /// </summary>
        private void RestoreTopNodeIndex(int indexOfTopNode)
        {
            TreeNode targetNode = NodeAtOffset(treeView.Nodes, ref indexOfTopNode);
            if (targetNode != null)
            {
                treeView.TopNode = targetNode;
            }
        }

        /// <summary>
        /// Walks the visible rows in display order, decrementing offset once per node and
        /// descending only into expanded nodes, and returns the node reached when offset is zero.
        /// Offset is passed by ref so the count carries across recursion levels: when a subtree
        /// runs out, the remaining offset continues with the next sibling. Returns null for a
        /// negative offset or one past the last visible row.
        /// </summary>
        private TreeNode NodeAtOffset(TreeNodeCollection nodes, ref int offset)
        {
            if (offset < 0)
            {
                return null;
            }

            foreach (TreeNode node in nodes)
            {
                if (offset == 0)
                {
                    return node;
                }
                else
                {
                    --offset;
                    if (node.IsExpanded)
                    {
                        TreeNode result = NodeAtOffset(node.Nodes, ref offset);
                        if (result != null)
                            return result;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Compares, by reference, the Instruments XmlNode tagged on a top-level tree node with the
        /// Instruments child of the controller's current root. The data also counts as new when the
        /// tree shows no Instruments node or the controller has no root.
        /// </summary>
        private bool AllDataIsNew()
        {
            // Only very loose criteria is used to determine if the data is new.
            // This is intended for use in moving the expanded nodes around
            // to provide the user with a familiar experience after loading a new file.

            // It isn't the end-of-the-world if the user is confused, but it would be 
            // better if we don't have to worry about that possibility.

            // This method is looking at equality of nodes that we don't create, i.e. 
            // nodes that are children of the root element.  It does not examine the 
            // root node itself because while a new file will have a new root node,
            // introducing a new root node without loading a new file doesn't 
            // occur.
            var visitedChild = false;
            System.Xml.XmlNode priorChild = null;
            foreach (TreeNode child in treeView.Nodes)
            {
                XmlNode childNode = child.Tag as XmlNode;
                // Top-level tree nodes are the root element's children, because RebuildTree fills
                // treeView.Nodes from the root's ChildNodes, so this finds the Instruments element
                // shown before the rebuild.
                if (childNode.LocalName == PinMapXmlNodes.Instruments)
                {
                    priorChild = childNode;
                    visitedChild = true;
                    break;
                }
            }

            if (!visitedChild)
            {
                return true;
            }

            XmlNode root = IFileEditingController.GetRootNode();
            if (root == null)
            {
                return true;
            }

            System.Xml.XmlNode newChild = null;
            foreach (System.Xml.XmlNode child in root.ChildNodes)
            {
                if (child.LocalName == PinMapXmlNodes.Instruments)
                {
                    newChild = child;
                    break;
                }
            }
            // If the new document has no Instruments element, newChild stays null and differs from
            // the earlier node, so the data counts as new.
            return !object.ReferenceEquals(newChild, priorChild);
        }
        
        /// <summary>
        /// Order matters here: AllDataIsNew, SaveExpansion and GetTopNodeIndex must all read the
        /// old tree before RebuildTree changes it. When the data is new, expansion is restored by
        /// text and position. Otherwise only nodes tagged with the same XmlNode objects are
        /// re-expanded, so a node tied to a different element is not expanded just because it
        /// reuses a name.
        /// </summary>
        void IFileView.UpdateView(bool isInitialUpdate, bool ensureSelectedTreeViewNodeIsVisible)
        {
            bool allDataIsNew = AllDataIsNew();

            List<ExpandedNode> expandedNodes = SaveExpansion(treeView.Nodes);
            int indexOfTopNode = GetTopNodeIndex();

            treeView.BeginUpdate();

            RebuildTree(IFileEditingController.GetRootNode());

            // Show the primary nodes expanded the first time a file is opened.
            if (isInitialUpdate)
            {
                // Default expansion runs before RestoreExpansion, so on a first load both these
                // sections and any saved expansion end up expanded; nothing here collapses a node.
                ForEachTreeViewNode(treeView.Nodes, delegate(TreeNode node)
                {
                    string localName = (node.Tag as XmlNode).LocalName;
                    if (localName == PinMapXmlNodes.Sites ||
                        localName == PinMapXmlNodes.Instruments ||
                        localName == PinMapXmlNodes.Pins ||
                        localName == PinMapXmlNodes.PinGroups ||
                        localName == PinMapXmlNodes.Relays ||
                        localName == PinMapXmlNodes.RelayGroups ||
                        localName == PinMapXmlNodes.RelayConfigurations)
                    {
                        node.Expand();
                    }
                });
            }

            RestoreExpansion(treeView.Nodes, expandedNodes, !allDataIsNew);

            XmlNode selectedXmlNode = null;
            if (treeView.SelectedNode != null)
            {
                selectedXmlNode = treeView.SelectedNode.Tag as XmlNode;
            }
            // Selection moves only when the controller's selected XmlNode differs from the one
            // tagged on the current tree selection. The walk compares Tags by reference, and if
            // the controller's selection is null or not in the tree, the tree selection stays as
            // it was. Setting treeView.SelectedNode raises AfterSelect, which writes the same
            // XmlNode back to the controller.
            if (IFileEditingController.SelectedNode != selectedXmlNode)
            {
                ForEachTreeViewNode(treeView.Nodes, delegate(TreeNode node)
                {
                    if (IFileEditingController.SelectedNode == node.Tag)
                    {
                        treeView.SelectedNode = node;
                    }
                });
            }

            treeView.EndUpdate();

            // The top row is restored after EndUpdate, once every expansion that changes row
            // positions is in place.
            RestoreTopNodeIndex(indexOfTopNode);

            if (ensureSelectedTreeViewNodeIsVisible)
            {
                treeView.SelectedNode?.EnsureVisible();
            }
        }

        /// <summary>
        /// Acts on treeView.SelectedNode and does not search for the node, relying on UpdateView
        /// having already selected the tree node for the controller's selection. Renaming starts
        /// only when the tree has focus, the edit was an insertion that asks for name editing, and
        /// both the node editor and the control allow label edits.
        /// </summary>
        void IFileView.NotifyEndEdit(EditType editType, bool expandSelectedTreeViewNode)
        {
            if (IFileEditingController.SelectedNode != null)
            {
                // Could be a delete, in which case there isn't a selected node.
                NodeEditor nodeEditor = NodeEditor.Create(IFileEditingController, IFileEditingController.SelectedNode);

                // When performing an insert, expand the new node unless it's a terminal node.
                if (expandSelectedTreeViewNode && nodeEditor.ExpandedByDefault)
                {
                    treeView.SelectedNode.Expand();
                }

                if (treeView.Focused && editType == EditType.InsertionAndStartNameEditing &&
                    nodeEditor.CanEditDisplayName && treeView.LabelEdit)
                {
                    treeView.SelectedNode.BeginEdit();
                }
            }
        }

        #region Tree view node iteration

        private delegate void ForEachTreeViewNodeDelegate(TreeNode treeNode);

        /// <summary>
        /// Depth-first, pre-order walk over every node, collapsed or not; each parent is passed to
        /// the callback before its children.
        /// </summary>
        private void ForEachTreeViewNode(TreeNodeCollection treeNodeCollection, ForEachTreeViewNodeDelegate callback)
        {
            foreach (TreeNode node in treeNodeCollection)
            {
                callback(node);

                if (node.Nodes.Count > 0)
                {
                    ForEachTreeViewNode(node.Nodes, callback);
                }
            }
        }
        #endregion

        /// <summary>
        /// True only when both lists have the same length and every tree node's Tag is the very
        /// same XmlNode at the same position. Any insert, delete, reorder or replaced node at this
        /// level makes RebuildTree recreate the whole level. Text is not compared, because
        /// RebuildTree refreshes it in either case.
        /// </summary>
        private static bool NodeCollectionsMatch(XmlNodeList xmlNodes, TreeNodeCollection treeNodeCollection)
        {
            int xmlChildCount = xmlNodes.Count;
            int treeChildCount = treeNodeCollection.Count;
            if (xmlChildCount != treeChildCount)
            {
                return false;
            }

            for (int i = 0; i < xmlChildCount; i++)
            {
                if (!object.ReferenceEquals(xmlNodes[i], treeNodeCollection[i].Tag))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For NIModelBasedInstrument and NIDCPowerInstrument elements the early return leaves
        /// their TreeNodeCollection untouched, so those nodes are shown without children.
        /// </summary>
        private void RebuildTree(XmlNode xmlNode, TreeNodeCollection treeNodeCollection)
        {
            // TreeNodes do not expose children, so each TreeNodeCollection
            // being rebuilt is paired with an XmlNode to iterate with.
            if (xmlNode == null ||
                xmlNode.LocalName == PinMapXmlNodes.NIModelBasedInstrument ||
                xmlNode.LocalName == PinMapXmlNodes.NIDCPowerInstrument)
            {
                return;
            }

            // When the child list still matches by reference, the existing TreeNodes are kept, so
            // their expansion, selection and fonts survive. Only the display text is refreshed,
            // and recursion continues into each child.
            if (!NodeCollectionsMatch(xmlNode.ChildNodes, treeNodeCollection))
            {
                // Clearing drops the expansion and selection state of this level, which is why
                // UpdateView saves and restores expansion around the rebuild.
                treeNodeCollection.Clear();

                foreach (XmlNode child in xmlNode.ChildNodes)
                {
                    NodeEditor nodeEditor = NodeEditor.Create(child, IFileEditingController.IPinMapEditingModel.ModelLibrary);
                    string displayName = nodeEditor.DisplayName;

                    // Add node, with TreeNode.Tag pointing to an XmlNode.
                    TreeNode treeNode = treeNodeCollection.Add(string.Empty, displayName);
                    treeNode.Tag = child;

                    // Determine the node style
                    float newFontSize = treeView.Font.Size;
                    bool italicStyle = false;
                    bool boldStyle = false;
                    FontStyle newStyle = FontStyle.Regular;

                    // Any LocalName not listed in IsRecognizedElement, including non-element nodes
                    // such as text, is drawn in dark orange.
                    if (!PinMapXmlNodes.IsRecognizedElement(child.LocalName))
                    {
                        treeNode.ForeColor = Color.DarkOrange;
                    }
                    if (child is InsertHereNode)
                    {
                        italicStyle = true;
                    }
                    else if (child is XmlComment)
                    {
                        // Comments are drawn one point smaller and in italics, while
                        // InsertHereNode placeholders keep the base size but are italic.
                        newFontSize -= 1;
                        italicStyle = true;
                    }

                    // Only Connections elements are bold. newStyle starts at Regular, so all other
                    // nodes lose the control's bold base style unless italic applies.
                    if (child.LocalName == PinMapXmlNodes.Connections)
                    {
                        boldStyle = true;
                    }

                    if (italicStyle)
                    {
                        newStyle |= FontStyle.Italic;
                    }
                    if (boldStyle)
                    {
                        newStyle |= FontStyle.Bold;
                    }

                    treeNode.NodeFont = new Font(treeView.Font.FontFamily, newFontSize, newStyle);

                    // Recursively rebuild subtree.
                    RebuildTree(child, treeNode.Nodes);
                }
            }
            else
            {
                // Indexes pair up one to one because NodeCollectionsMatch has confirmed equal
                // counts and identical Tags.
                for (int i = 0; i < xmlNode.ChildNodes.Count; ++i)
                {
                    XmlNode child = xmlNode.ChildNodes[i];
                    NodeEditor nodeEditor = NodeEditor.Create(child, IFileEditingController.IPinMapEditingModel.ModelLibrary);
                    string text = nodeEditor.DisplayName;
                    treeNodeCollection[i].Text = text;
                    RebuildTree(child, treeNodeCollection[i].Nodes); 
                }
            }
        }

        /// <summary>
        /// The document root itself gets no tree node; its children become the top level.
        /// </summary>
        private void RebuildTree(XmlNode xmlNode)
        {
            RebuildTree(xmlNode, treeView.Nodes);
        }

        /// <summary>
        /// Keeps the controller's selection in step with the tree, including when UpdateView sets
        /// the selection itself.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            IFileEditingController.SelectedNode = e.Node.Tag as XmlNode;
        }

        /// <summary>
        /// A right-click selects the clicked node first, so AfterSelect updates the controller
        /// before its context menu opens and the menu acts on that node. The click point is in tree
        /// view coordinates, which match this control's because the tree view fills it.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.treeView.SelectedNode = e.Node;
                IFileEditingController.GetContextMenu().Show(this, e.Location.X + 1, e.Location.Y + 1);
            }
        }

        /// <summary>
        /// The Apps (menu) key opens the same context menu just below the selected node's bounds,
        /// once the key is released.
        /// </summary>
        private void treeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Apps && this.treeView.SelectedNode != null)
            {
                Rectangle nodeBounds = this.treeView.SelectedNode.Bounds;
                IFileEditingController.GetContextMenu().Show(this, nodeBounds.Left, nodeBounds.Bottom);
            }
        }

        /// <summary>
        /// Returns at once while mInLabelEdit is set, so none of the shortcuts below act on the
        /// document during a rename.
        /// </summary>
        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (mInLabelEdit)
            {
                return;
            }

            if (e.KeyCode == Keys.F2 && this.treeView.SelectedNode != null && treeView.LabelEdit)
            {
                this.treeView.SelectedNode.BeginEdit();
            }

            if (e.Modifiers == Keys.Alt && this.treeView.SelectedNode != null && IFileEditingController.SelectedNode != null)
            {
                Rectangle nodeBounds = this.treeView.SelectedNode.Bounds;
                NodeEditor nodeEditor = NodeEditor.Create(IFileEditingController, IFileEditingController.SelectedNode);
                // The menus are shown once the key is handled: Mono's menu key handling fails on a menu shown within KeyDown.
                switch (e.KeyCode)
                {
                    case Keys.C:
                        if (IFileEditingController.SelectedNode.LocalName != PinMapXmlNodes.InsertHere &&
                            IFileEditingController.SelectedNode.LocalName != PinMapXmlNodes.Comment)
                        {
                            treeView.BeginInvoke(new Action(() => nodeEditor.GetParentConversionActions("PinMapFileTreeView:treeView_KeyDown")
                                .Show(this, nodeBounds.Left, nodeBounds.Bottom)));
                            e.SuppressKeyPress = true;
                        }
                        break;
                    case Keys.I:
                        treeView.BeginInvoke(new Action(() => nodeEditor.GetParentInsertionActions("PinMapFileTreeView:treeView_KeyDown")
                                .Show(this, nodeBounds.Left, nodeBounds.Bottom)));
                        e.SuppressKeyPress = true;
                        break;
                }
            }

            // Ctrl must be the only modifier. The boolean each controller call returns decides
            // whether the key press is suppressed.
            if (e.Modifiers == Keys.Control)
            {
                if (e.KeyCode == Keys.X)
                {
                    e.SuppressKeyPress = IFileEditingController.Cut(false);
                }
                else if (e.KeyCode == Keys.C)
                {
                    e.SuppressKeyPress = IFileEditingController.Copy();
                }
                else if (e.KeyCode == Keys.V)
                {
                    // Label editing is switched off during the paste so the pasted node does not
                    // drop into rename mode: NotifyEndEdit and the deferred BeginEdit in
                    // BeforeLabelEdit both check treeView.LabelEdit first.
                    treeView.LabelEdit = false;
                    e.SuppressKeyPress = IFileEditingController.Paste(null, true);
                    
                    // Schedule the turning on of label edit for after the paste has occurred.
                    treeView.BeginInvoke(new Action(() =>
                    {
                        // Because this is posted with BeginInvoke, it runs after work the paste
                        // posted earlier, so any rename those posted calls would start still sees
                        // LabelEdit off.
                        treeView.LabelEdit = true;
                    }));
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // This branch belongs to the Ctrl check, so Delete cuts only when Ctrl is not the
                // sole modifier.
                e.SuppressKeyPress = IFileEditingController.Cut(true);
            }
        }
        /// <summary>
        /// True while a rename box is open: BeforeLabelEdit sets it when the edit goes ahead, and
        /// AfterLabelEdit clears it.
        /// </summary>
        bool mInLabelEdit = false;
        /// <summary>
        /// Marks that BeforeLabelEdit has already cancelled one attempt and posted a second
        /// BeginEdit after setting the node text to the raw field value. The next BeforeLabelEdit
        /// lets that edit through and clears the flag.
        /// </summary>
        bool mSecondPhaseOfBeforeLabelEdit = false;
        /// <summary>
        /// Every rename passes through here twice. On the first call the edit is always cancelled.
        /// If the display-name field has a list of possible values, that list is shown as a menu
        /// whose items set the field directly. Otherwise the node text becomes the field's editable
        /// value and BeginEdit is posted, so the second call opens the edit box on that value.
        /// Nodes without an XmlNode tag, or whose editor cannot edit the display name, are always
        /// cancelled.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            XmlNode xmlNode = e.Node.Tag as XmlNode;
            if(xmlNode == null)
            {
                e.CancelEdit = true;
                mInLabelEdit = false;
                return;
            }

            NodeEditor nodeEditor = NodeEditor.Create(IFileEditingController, xmlNode);
            
            e.CancelEdit = !nodeEditor.CanEditDisplayName;

            if (!e.CancelEdit)
            {
                if (!mSecondPhaseOfBeforeLabelEdit)
                {
                    NodeFields field = nodeEditor.DisplayNameEditField;
                    var possibleDisplayValues = nodeEditor.GetPossibleDisplayValues(field, false);
                    e.CancelEdit = true;
                    if (possibleDisplayValues == null)
                    {
                        e.Node.Text = nodeEditor.GetFieldDisplayValue(field);
                        mSecondPhaseOfBeforeLabelEdit = true;
                        // Begin label edit after this event so that the label can be changed upon beginning edit (necessary for Pin Map Set).
                        // It waits for the idle loop, because Mono ends a cancelled edit by pumping the posted calls.
                        EventHandler beginEdit = null;
                        beginEdit = (o, args) => { Application.Idle -= beginEdit; if (treeView.LabelEdit) e.Node.BeginEdit(); };
                        Application.Idle += beginEdit;
                    }
                    else
                    {
                        // The menu is built in a posted call after this event returns, and it asks
                        // for the value list again with the other flag value. Clicking an item
                        // whose text is "-" changes nothing.
                        treeView.BeginInvoke(new Action(() =>
                        {
                            ContextMenuStrip menu = IFileEditingController.NewContextMenuStrip("PinMapFileTreeView:treeView_BeforeLabelEdit");
                            foreach (string value in nodeEditor.GetPossibleDisplayValues(field, true))
                            {
                                string itemCapturedInClosure = value;
                                menu.Items.Add(value, null, new EventHandler(delegate(object o, EventArgs args)
                                {
                                    if (itemCapturedInClosure != "-")
                                    {
                                        nodeEditor.SetFieldValue(null, field, itemCapturedInClosure, false);
                                    }
                                }));
                            }
                            Rectangle nodeBounds = e.Node.Bounds;

                            menu.Show(this, nodeBounds.Left, nodeBounds.Bottom);
                        }));
                    }
                }
                else
                {
                    mSecondPhaseOfBeforeLabelEdit = false;
                }
            }

            // The flag ends true only on the second, allowed pass, when the edit box actually
            // opens.
            mInLabelEdit = !e.CancelEdit;
        }

        /// <summary>
        /// e.Label is null when the user cancels the edit, and then nothing is written. The edit
        /// box text is always discarded and the node shows the editor's DisplayName. This restores
        /// the formatted name that BeforeLabelEdit replaced with the raw field value.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            XmlNode xmlNode = e.Node.Tag as XmlNode;
            NodeEditor nodeEditor = NodeEditor.Create(IFileEditingController, xmlNode);

            if (e.Label != null)
            {
                nodeEditor.SetFieldValue(null, nodeEditor.DisplayNameEditField, e.Label, false);
            }

            e.CancelEdit = true; // Label update will be provided by the edit, so no direct update is necessary.
            e.Node.Text = nodeEditor.DisplayName;

            mInLabelEdit = false;
        }

        private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Don't allow MoveTo drag unless the drag item supports at least CanCut(dragMayBeCopy=false).
            XmlNode xmlNode = (e.Item as TreeNode).Tag as XmlNode;
            if (xmlNode != null)
            {
                NodeEditor nodeEditor = NodeEditor.Create(IFileEditingController, xmlNode);
                // Copy and Move are offered as the editor allows; when it allows neither, the
                // effects stay None.
                DragDropEffects dragDropEffects = DragDropEffects.None;
                if (nodeEditor.CanCopy())
                {
                    dragDropEffects |= DragDropEffects.Copy;
                }
                if (nodeEditor.CanCut(false))
                {
                    dragDropEffects |= DragDropEffects.Move;
                }

                // Selection is cleared during drag and drop because the highlight isn't used.
                // We don't use the highlighted look anyway -- the framework has its own
                // indication of selection -- so we do the selection ourselves.
                treeView.SelectedNode = e.Item as TreeNode;
                // DoDragDrop blocks until the drop or cancel finishes. After it returns, the
                // insert mark left by GetDragAction is cleared.
                DoDragDrop(e.Item, dragDropEffects);

                const int TVM_SETINSERTMARK = 0x111A;
                SendMessage(new HandleRef(treeView, treeView.Handle), TVM_SETINSERTMARK, IntPtr.Zero, IntPtr.Zero); // item handle == zero => clear the insert mark.
            }
        }

        /// <summary>
        /// The action is worked out again at the drop point rather than read from e.Effect, and
        /// anything other than Move, including Copy, is passed to the controller as a copy.
        /// </summary>
        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            XmlNode sourceNode;
            XmlNode targetNode;
            DragDropEffects dragAction = GetDragAction(e, out sourceNode, out targetNode);

            IFileEditingController.Drag(sourceNode, targetNode, (dragAction == DragDropEffects.Move));
        }

        /// <summary>
        /// Calculates the drag action on a drag event.
        /// </summary>
        /// <param name="e">The drag event to be evaluated</param>
        /// <returns>The drag action associated with the drag event</returns>
        private DragDropEffects GetDragAction(DragEventArgs e)
        {
            XmlNode sourceNode;
            XmlNode targetNode;
            return GetDragAction(e, out sourceNode, out targetNode);
        }

        /// <summary>
        /// Calculates the source and target nodes and the desired action on a drag event
        /// using the XML associated with the treeview nodes.
        /// </summary>
        /// <param name="e">The drag event to be evaluated</param>
        /// <param name="sourceNode">The source node of the drag event</param>
        /// <param name="targetNode">The target node of the drag event</param>
        /// <returns>The drag action associated with the drag event</returns>
        private DragDropEffects GetDragAction(DragEventArgs e, out XmlNode sourceNode, out XmlNode targetNode)
        {
            NodeEditor sourceNodeEditor;
            NodeEditor targetNodeEditor;
            DragDropEffects dragAction = GetDragAction(e, out sourceNodeEditor, out targetNodeEditor);

            sourceNode = sourceNodeEditor.Node;
            targetNode = targetNodeEditor.Node;

            return dragAction;
        }

        /// <summary>
        /// Adds some missing behavior to copy/move in this usage: drag/drop on the
        /// same app instance and file self-lock behavior.
        /// Also adds the extra goodness of NodeEditor to the drag action mechanism.
        /// </summary>
        /// <param name="e">The drag event to be evaluated</param>
        /// <param name="sourceNodeEditor">The source XmlNodeEditor of the drag event, if any</param>
        /// <param name="targetNodeEditor">The target XmlNodeEditor of the drag event, if any</param>
        /// <returns>The node editors and associated drag action</returns>
        private DragDropEffects GetDragAction(DragEventArgs e, out NodeEditor sourceNodeEditor, out NodeEditor targetNodeEditor)
        {
            targetNodeEditor = null;
            sourceNodeEditor = null;
            TreeNode targetTreeNode = null;
            DragDropEffects result = DragDropEffects.None;

            // Only a TreeNode carrying an XmlNode tag is accepted, so data dragged in from other
            // sources gives no effect and clears the insert mark.
            XmlNode draggedNode = (e.Data.GetData(typeof(TreeNode)) as TreeNode)?.Tag as XmlNode;
            if (draggedNode != null)
            {
                // Drag coordinates arrive in screen pixels and are converted to tree view client
                // coordinates before hit-testing.
                targetTreeNode = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
                if (targetTreeNode != null)
                {
                    XmlNode targetNode = targetTreeNode.Tag as XmlNode;
                    if (targetNode != null)
                    {
                        targetNodeEditor = NodeEditor.Create(IFileEditingController, targetNode);
                        sourceNodeEditor = NodeEditor.Create(IFileEditingController, draggedNode);

                        bool dragMayBeCopy = (e.KeyState & 8) != 0 || (ModifierKeys & Keys.Control) != 0; // CTRL+mouse; Mono passes KeyState 0
                        if (dragMayBeCopy)
                        {
                            // CanPaste is checked against a clone made by the editing model, so a
                            // copy is tested as the node that would actually be pasted;
                            // sourceNodeEditor still wraps the original node.
                            draggedNode = IFileEditingController.IPinMapEditingModel.CloneWithFixes(draggedNode);
                        }
                        
                        if (targetNodeEditor.CanPaste(draggedNode)) 
                        {
                            // Move is the default when the source allows it, and Ctrl turns it
                            // into Copy. When the source allows only Copy, Copy is used whether or
                            // not Ctrl is held. For example, dragging a node whose editor refuses
                            // CanCut(false) offers only Copy, so a plain drag drops as a copy.
                            if ((e.AllowedEffect & DragDropEffects.Move) != 0) // ok if app allows move
                            {
                                result = dragMayBeCopy ? DragDropEffects.Copy : DragDropEffects.Move;
                            }
                            else if ((e.AllowedEffect & DragDropEffects.Copy) != 0)// ok if app allows copy
                            {
                                result = DragDropEffects.Copy;
                            }
                        }
                        else // result == DragDropEffects.None
                        {
                            targetTreeNode = null; // Only used to clear the insert mark.
                        }
                    }
                }
            }

            // Show or clear the insert mark
            const int TVM_SETINSERTMARK = 0x111A;
            // lParam is the target item's handle while a drop is possible and zero otherwise, so
            // the mark follows the pointer and disappears over invalid targets. A zero wParam
            // places the mark before the item.
            SendMessage(new HandleRef(treeView, treeView.Handle), TVM_SETINSERTMARK, IntPtr.Zero, result == DragDropEffects.None ? IntPtr.Zero : targetTreeNode.Handle);

            return result;
        }

        /// <summary>
        /// HandleRef keeps the tree view from being collected until the native call returns.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);
        
        /// <summary>
        /// Runs repeatedly while the pointer moves over the tree, so the effect and insert mark
        /// follow the pointer and the Ctrl key.
        /// </summary>
        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = GetDragAction(e);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.LabelEdit = true;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(150, 150);
            this.treeView.TabIndex = 1;
            this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
            this.treeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyUp);
            // 
            // PinMapFileTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Name = "PinMapFileTreeView";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The only child control, docked to fill this control, so its client coordinates match
        /// this control's when menus are shown.
        /// </summary>
        private System.Windows.Forms.TreeView treeView;
        #endregion
    }

    /// <summary>
    /// Snapshot of one expanded tree node kept across a rebuild. Index and Text serve the
    /// name-and-position fallback, XmlNode serves the identity match, and ExpandedChildren, which
    /// is null when no child is expanded, holds the next level down.
    /// </summary>
    internal class ExpandedNode
    {
        public int Index
        {
            get;
            set;
        }

        public string Text
        {
            get;
            set;
        }

        public XmlNode XmlNode
        {
            get;
            set;
        }

        public List<ExpandedNode> ExpandedChildren
        {
            get;
            set;
        }
    }
}
