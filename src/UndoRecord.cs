using System;
using System.Collections.Generic;
using System.Xml;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// A class that stores the information required to save and later restore
    /// an undo/redo operation.
    /// </summary>
    class UndoRecord
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileEditingController">The controller of the file being edited</param>
        /// <param name="nodeField">The editfield of the selected node</param>
        /// <param name="selectionBeforeEdit">The location of the selected node before the edit</param>
        /// <param name="editType">The type of the edit</param>
        public UndoRecord(IFileEditingController fileEditingController, NodeFields nodeField, List<int> selectionBeforeEdit, EditType editType)
        {
            NodeField = nodeField;
            EditType = editType;
            HasBeenApplied = false;

            SelectionLocationBeforeEdit = selectionBeforeEdit;
            SelectionLocation = (nodeField == NodeFields.ModelBasedInstrumentResources) ? selectionBeforeEdit :
                GetNodeLocation(fileEditingController.GetRootNode(), fileEditingController.SelectedNode);

            Xml = fileEditingController.IPinMapEditingModel.GetXmlForEditing();
            XmlSelectionStart = 0;
            XmlSelectionLength = 0;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Property containing the location of the selected node before the edit.
        /// </summary>    
        public List<int> SelectionLocationBeforeEdit { get; private set; }

        /// <summary>
        /// Property containing the tree nodes to the selected node to be restored.
        /// </summary>
        public List<int> SelectionLocation { get; private set; }

        /// <summary>
        /// Property containing the node editor being used before the edit occurred.
        /// </summary>
        public NodeFields NodeField { get; private set; }
        public EditType EditType { get; private set; }
        public string Xml { get; set; }
        public int XmlSelectionStart { get; set; }
        public int XmlSelectionLength { get; set; }
        public bool HasBeenApplied { get; set; }

        #endregion

        #region Static methods

        /// <summary>
        /// Searches recursively for the node to find in the level specified.
        /// </summary>
        /// <param name="levelToSearch">Level to search, top level is the root.</param>
        /// <param name="nodeToFind">Node we are setting to show with its editor.</param>
        /// <returns>List containing the positions at each level of the located node.</returns>
        public static List<int> GetNodeLocation(XmlNode levelToSearch, XmlNode nodeToFind)
        {
            List<int> location = null;

            if (levelToSearch != null)
            {
                int nbNodes = levelToSearch.ChildNodes.Count;
                for (int i = 0; location == null && i < nbNodes; ++i)
                {
                    XmlNode node = levelToSearch.ChildNodes[i];

                    if (node == nodeToFind)
                    {
                        location = new List<int>();
                        location.Add(i);
                    }
                    else
                    {
                        location = GetNodeLocation(node, nodeToFind);
                        if (location != null)
                        {
                            location.Insert(0, i);
                        }
                    }
                }
            }
            return location;
        }

        /// <summary>
        /// Gets the node at the location using the list provided.
        /// </summary>
        /// <param name="levelToSearch">Level to search.</param>
        /// <param name="location">List indicating the location of the node to find.</param>
        /// <param name="level">Current level used for calling recursively.</param>
        /// <returns>XmlNode found in a specified position.</returns>
        public static XmlNode GetNodeAtLocation(XmlNode levelToSearch, List<int> location, int level = 0)
        {
            if (location == null || location.Count <= level || levelToSearch == null)
            {
                return null;
            }

            int locationValueAtLevel = location[level];
            int childNodeCount = levelToSearch.ChildNodes.Count;

            if (locationValueAtLevel < childNodeCount)
            {
                XmlNode child = levelToSearch.ChildNodes[locationValueAtLevel];
                if (level + 1 == location.Count)
                {
                    return child;
                }

                return GetNodeAtLocation(child, location, level + 1);
            }
            return null;
        }

        #endregion
    }
}
