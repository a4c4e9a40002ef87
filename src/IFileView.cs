namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// A view of the edited file that the controller updates after every change.
    /// </summary>
    interface IFileView
    {
        /// <summary>Shows the file as it is now.</summary>
        /// <param name="isInitialUpdate">True after a new file was made or a file was loaded</param>
        /// <param name="ensureSelectedTreeViewNodeIsVisible">True when the selected node must be scrolled into view</param>
        void UpdateView(bool isInitialUpdate, bool ensureSelectedTreeViewNodeIsVisible);

        /// <summary>Called when an edit has ended and the views show it.</summary>
        /// <param name="editType">The type of the edit</param>
        /// <param name="expandSelectedTreeViewNode">True when the selected node was just inserted</param>
        void NotifyEndEdit(EditType editType, bool expandSelectedTreeViewNode);
    }
}
