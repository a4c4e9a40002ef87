using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    // PLACEHOLDER (helper replaces this file)
    class ConnectionsEditor : UserControl
    {
        internal ConnectionsEditor(ConnectionsNodeEditor nodeEditor)
        {
        }

        internal void Populate()
        {
        }
    }
}
