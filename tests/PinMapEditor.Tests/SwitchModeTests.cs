/*
 * Checks how the switch mode is chosen and what it offers. A settings file in the application's
 * base directory containing ExtendedTopologies makes a newly created fixture use TerminalBased
 * mode. Without that file the fixture uses Normal. Switch Executive entries appear in the
 * insertion menus of Instruments and Connections only in an editor constructed with Matrix mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class SwitchModeTests
    {
        private static string[] MenuTexts(ContextMenuStrip menu)
        {
            // Item texts in menu order, so a missing entry can be asserted by name.
            return menu.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
        }

        [Fact]
        public void TheSettingsFileTurnsOnExtendedTopologies()
        {
            // The fixture below is created only after this file is written, so the setting is in
            // place when that model is built.
            string settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExtensionSettings.SettingsFileName);
            File.WriteAllText(settings, "ExtendedTopologies\n");
            try
            {
                using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
                {
                    Assert.Equal(SwitchMode.TerminalBased, fixture.Model.SwitchMode);
                }
            }
            finally
            {
                // Deleted in finally, so the file is gone even if the assertion fails and fixtures
                // created afterwards do not pick up TerminalBased.
                File.Delete(settings);
            }
            // With the file removed, a new fixture falls back to Normal.
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                Assert.Equal(SwitchMode.Normal, fixture.Model.SwitchMode);
            }
        }

        [Fact]
        public void SwitchExecutiveIsOfferedOnlyInMatrixMode()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                Assert.DoesNotContain("Switch Executive", MenuTexts(fixture.Select(fixture.Find("Instruments")).GetInsertionMenuItems("test")));
                Assert.DoesNotContain("Switch Executive Connection", MenuTexts(fixture.Select(fixture.Find("Connections")).GetInsertionMenuItems("test")));
            }
            // The editor is built directly rather than through the fixture, so that Matrix mode
            // can be passed in.
            using (var editor = new NationalInstruments.PinMapFramework.Editor.PinMapEditor(null, null, false, null, false, SwitchMode.Matrix, null))
            {
                // Finds the root's first child with the given local name, whatever its namespace
                // prefix.
                XmlNodeFinder find = localName => editor.IFileEditingController.GetRootNode().SelectSingleNode("*[local-name()='" + localName + "']");
                Assert.Contains("Switch Executive", MenuTexts(NodeEditor.Create(editor.IFileEditingController, find("Instruments")).GetInsertionMenuItems("test")));
                Assert.Contains("Switch Executive Connection", MenuTexts(NodeEditor.Create(editor.IFileEditingController, find("Connections")).GetInsertionMenuItems("test")));
            }
        }

        /// <summary>
        /// Delegate type for the node finder lambda above.
        /// </summary>
        private delegate System.Xml.XmlNode XmlNodeFinder(string localName);
    }
}
