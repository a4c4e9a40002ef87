/*
 * Replaces the Text of a control and of all its descendants with the localized string looked up by
 * that text, leaving empty texts unchanged; the tab pages of each TabControl are also passed
 * through directly.
 */
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    public static class Translator
    {
        public static void TranslateControlsText(Control form)
        {
            TranslateControlText(form);
            foreach (Control c in form.Controls)
            {
                TranslateControlsText(c);

                if (c is TabControl tabControl)
                {
                    foreach (TabPage tabPage in tabControl.TabPages)
                    {
                        TranslateControlText(tabPage);
                    }
                }
            }
        }

        private static void TranslateControlText(Control control)
        {
            if (!string.IsNullOrEmpty(control.Text))
            {
                control.Text = TextLocalizer.GetLocalizedStringFromPropertyName(control.Text);
            }
        }
    }
}
