namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The services a host program gives the editor: its file dialogs and its help.
    /// </summary>
    public interface IEngineProvider
    {
        /// <summary>
        /// Shows an open file dialog box and returns the file chosen by the user.
        /// </summary>
        /// <param name="title">specifies the title of the dialog box</param>
        /// <param name="okButtonText">specifies the text of the ok button of the dialog box</param>
        /// <param name="filter">a list of filter sets for the type of file to be chosen</param>
        /// <param name="initialPath">specifies the initial path of the file</param>
        /// <param name="currentPathIsAbsolute">whether the current path is absolute</param>
        /// <param name="path">the path of the selected file</param>
        /// <param name="absolutePath">the absolute path of the selected file</param>
        /// <returns>true if the user clicked ok, else false</returns>
        bool OpenFileDialog(string title, string okButtonText, string filter, string initialPath,
                            bool currentPathIsAbsolute, out string path, out string absolutePath);

        /// <summary>
        /// Shows a save file dialog box and returns the file chosen by the user.
        /// </summary>
        /// <param name="title">specifies the title of the dialog box</param>
        /// <param name="okButtonText">specifies the text of the ok button of the dialog box</param>
        /// <param name="filter">a list of filter sets for the type of file to be chosen</param>
        /// <param name="initialPath">specifies the initial path of the file</param>
        /// <param name="currentPathIsAbsolute">whether the current path is absolute</param>
        /// <param name="path">the path of the selected file</param>
        /// <param name="absolutePath">the absolute path of the selected file</param>
        /// <returns>true if the user clicked ok, else false</returns>
        bool SaveAsDialog(string title, string okButtonText, string filter, string initialPath,
                          bool currentPathIsAbsolute, out string path, out string absolutePath);

        /// <summary>
        /// Displays the help topic of the pin map editor.
        /// </summary>
        void DisplayPinMapEditorHelpTopic();

        /// <summary>
        /// Gets whether the host supports help (the Help button is shown only then).
        /// </summary>
        bool IsHelpSupported { get; }
    }
}
