using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    // PLACEHOLDER (helper replaces this file)
    class PinGroupEditor : UserControl
    {
        internal void Populate(INodeEditor nodeEditor)
        {
        }
    }
}
