using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    // PLACEHOLDER (helper replaces this file)
    class RelayConfigurationsEditor : UserControl
    {
        internal void Populate(NodeEditor nodeEditor, bool allConfigurations)
        {
        }
    }
}
