/*
 * A SplitContainer that is not a tab stop itself; Tab moves to the next child tab stop, with base
 * handling once none remains.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor;

internal class SplitContainerWithSplitterNotTabStop : SplitContainer
{
    public SplitContainerWithSplitterNotTabStop() => TabStop = false;
    protected override bool ProcessTabKey(bool forward)
    {
        if (SelectNextControl(ActiveControl, forward, true, true, false))
        {
            return true;
        }

        return base.ProcessTabKey(forward);
    }
}
