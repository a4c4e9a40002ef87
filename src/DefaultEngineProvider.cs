using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// This class implements the IEngineProvider interface
    /// </summary>
    class DefaultEngineProvider : IEngineProvider
    {
        #region IEngineProvider Members

        /// <summary>
        /// This function shows an open file dialog box and returns the file chosen by the user
        /// </summary>
        /// <param name="title">specifies the title of the dialog box</param>
        /// <param name="okButtonText">specifies the text of the ok button on the pop-up</param>
        /// <param name="filter">a list of filter sets for the type of file to be chosen</param>
        /// <param name="initialPath">specifies the initial path of the file </param>
        /// <param name="currentPathIsAbsolute">a boolean to determine if the current path is absolute</param>
        /// <param name="path">specifies the path of the selected file</param>
        /// <param name="absolutePath">specifies the absolute path of the selected file</param>
        /// <returns>return true if the user clicked ok, else false</returns>
        public bool OpenFileDialog(string title, string okButtonText, string filter, string initialPath,
                                    bool currentPathIsAbsolute, out string path, out string absolutePath)
        {
            bool approved = false;
            path = string.Empty;
            absolutePath = string.Empty;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                dialog.FilterIndex = 0;
                dialog.Title = title;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    approved = true;
                    path = dialog.FileName;
                    absolutePath = dialog.FileName;
                }
            }
            return approved;
        }

        /// <summary>
        /// This function shows a save file dialog box and returns the file chosen by the user
        /// </summary>
        /// <param name="title">specifies the title of the dialog box</param>
        /// <param name="okButtonText">specifies the text of the ok button on the pop-up</param>
        /// <param name="filter">a list of filter sets for the type of file to be chosen</param>
        /// <param name="initialPath">specifies the initial path of the file</param>
        /// <param name="currentPathIsAbsolute">boolean</param>
        /// <param name="path">specifies the path of the selected file</param>
        /// <param name="absolutePath">specifies the absolute path of the selected file</param>
        /// <returns>returns whether the user selected ok or not</returns>
        public bool SaveAsDialog(string title, string okButtonText, string filter, string initialPath,
                                    bool currentPathIsAbsolute, out string path, out string absolutePath)
        {
            bool approved = false;
            path = string.Empty;
            absolutePath = string.Empty;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = filter;
                dialog.FilterIndex = 0;
                dialog.Title = title;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    approved = true;
                    path = dialog.FileName;
                    absolutePath = dialog.FileName;
                }
            }
            return approved;
        }

        /// <summary>
        /// This function displays the help file that corresponds to the pin map editor
        /// </summary>
        public void DisplayPinMapEditorHelpTopic()
        {
        }

        /// <summary>
        /// This function tells the user whether the help function is supported
        /// </summary>
        public bool IsHelpSupported
        {
            get { return false; }
        }
        #endregion
    }
}
