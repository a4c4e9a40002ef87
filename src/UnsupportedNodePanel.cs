/*
 * Shows a fixed localized message in place of editing controls for an element the editor has no
 * panel for; the panel does nothing else.
 */
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The edit panel of an element that the editor does not know.
    /// </summary>
    class UnsupportedNodePanel : UserControl
    {
        private Label messageLabel;

        public UnsupportedNodePanel()
        {
            InitializeComponent();
        }

        #region Designer

        private void InitializeComponent()
        {
            this.messageLabel = new Label();
            this.SuspendLayout();
            //
            // messageLabel
            //
            this.messageLabel.AutoSize = true;
            this.messageLabel.Location = new Point(8, 8);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Text = LocalizedStrings.UnsupportedElement;
            //
            // UnsupportedNodePanel
            //
            this.Controls.Add(this.messageLabel);
            this.Name = "UnsupportedNodePanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
