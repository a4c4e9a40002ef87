using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.InstrumentLibrary;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Runs every user action on the edited pin map file: files, undo and redo, the XML text, selection,
    /// menus and the clipboard.
    /// </summary>
    interface IFileEditingController
    {
        #region File

        /// <summary>Gets the path of the file as given (may be relative); empty when new.</summary>
        string Path { get; }

        /// <summary>Gets the absolute path of the file; empty when new.</summary>
        string AbsolutePath { get; }

        /// <summary>Starts a new pin map.</summary>
        void New(bool updateViews);

        /// <summary>Loads a pin map file, or starts a new pin map for a file that does not exist yet; throws when it cannot be read.</summary>
        void Load(string path, string absolutePath);

        /// <summary>Writes the pin map and makes that the file's path.</summary>
        void Save(string path, string absolutePath);

        bool IsNew();

        /// <summary>Gets whether the document differs from the file.</summary>
        bool Modified { get; }

        /// <summary>Gets whether the user changed the document since it was loaded or saved.</summary>
        bool UserModified { get; }

        void DisplayError(string message);

        string MakeAbsoluteFilePathRelativeToPinMap(string absolutePath);

        #endregion

        #region Model

        IPinMapEditingModel IPinMapEditingModel { get; }

        ModelLibrary ModelLibrary { get; }

        XmlNode GetRootNode();

        /// <summary>Ends an edit of the document: one undo step, then the views are updated.</summary>
        /// <param name="nodeField">The field that was edited</param>
        /// <param name="selectionBeforeEdit">The location of the selected node before the edit</param>
        /// <param name="editType">The type of the edit</param>
        void CommitEdit(NodeFields nodeField, List<int> selectionBeforeEdit, EditType editType);

        #endregion

        #region XML text

        string GetXml();
        int XmlSelectionStart { get; }
        int XmlSelectionLength { get; }
        bool DirectXmlEditPending { get; set; }
        void EditXml(int selectionStartBeforeEdit, int selectionLengthBeforeEdit, string xml, int selectionStartAfterEdit, int selectionLengthAfterEdit);

        #endregion

        #region Undo

        bool CanUndo();
        bool CanRedo();
        void Undo();
        void Redo();

        #endregion

        #region Selection, menus and clipboard

        XmlNode SelectedNode { get; set; }

        /// <summary>Sets the control that shows the edit panel of the selected node.</summary>
        Control NodeEditingViewContainer { set; }

        ContextMenuStrip GetContextMenu();

        /// <summary>Makes a menu; the earlier menu made with the same key is disposed.</summary>
        ContextMenuStrip NewContextMenuStrip(string disposalKey);

        bool Cut(bool justDelete);
        bool Copy();
        bool Paste(XmlNode dataToPaste, bool selectPastedNode);
        void Drag(XmlNode source, XmlNode target, bool move);

        #endregion

        #region Unique names

        string GetUniqueInstrumentName(string baseName, bool alwaysAppendNumber);
        string GetUniqueMultiplexerName(string baseName, bool alwaysAppendNumber);
        string GetUniqueSwitchExecutiveVirtualDeviceName(string baseName, bool alwaysAppendNumber);
        string GetUniquePinName(string baseName, bool alwaysAppendNumber);
        string GetUniqueRelayName(string baseName, bool alwaysAppendNumber);
        string GetUniqueRelayConfigurationName(string baseName, bool alwaysAppendNumber);

        #endregion
    }
}
