using System.Windows.Forms;
using System.Resources;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Unsupported editor for display when the editor doesn't understand the current node
    /// </summary>
    class UnsupportedNodeEditor : NodeEditor
    {
        /// <summary>
        /// Overloaded method to get the edit panel for the node editor.
        /// </summary>
        /// <returns>User control editor.</returns>
        public override UserControl GetEditPanel()
        {
            if (mEditPanel == null)
            {
                mEditPanel = new UnsupportedNodePanel();
            }
            return  mEditPanel;
        }

        /// <summary>
        /// Basic override to make sure copying is disabled when the node type is invalid
        /// </summary>
        /// <returns>IF we are copying or cutting or not</returns>
        public override bool CanCopy()
        {
            return false;
        }
    }
}
