/*
 * Drives the group editor's two list views by checking and unchecking their items, then verifies
 * the relay or pin references the model holds and that undo restores them.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PinMapEditor.Tests
{
    public class GroupEditorTests
    {
        /// <summary>
        /// Sets the check state of the item with the given text, then pumps the message queue so
        /// the check handlers run before the model is read. First throws if no item has that text.
        /// </summary>
        private static void Check(ListView listView, string text, bool check)
        {
            listView.Items.Cast<ListViewItem>().First(item => item.Text == text).Checked = check;
            Application.DoEvents();
        }

        [Fact]
        public void CheckingRelaysAddsAndRemovesRelayReferences()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Select(fixture.Find("RelayGroup", "RG1"));
                // K1 is already in RG1, so it starts checked.
                Assert.True(fixture.FindControl<ListView>("siteRelayListView").Items[0].Checked);

                // Checking K2 appends it after K1, unchecking K1 leaves only K2, and one undo
                // restores both.
                Check(fixture.FindControl<ListView>("systemRelayListView"), "K2", true);
                Assert.Equal(new[] { "K1", "K2" }, fixture.Model.RelayReferences["RG1"].ToArray());
                Check(fixture.FindControl<ListView>("siteRelayListView"), "K1", false);
                Assert.Equal(new[] { "K2" }, fixture.Model.RelayReferences["RG1"].ToArray());

                fixture.Controller.Undo();
                Assert.Equal(new[] { "K1", "K2" }, fixture.Model.RelayReferences["RG1"].ToArray());
            }
        }

        [Fact]
        public void CheckingPinsAddsAndRemovesPinReferences()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Select(fixture.Find("PinGroup", "G1"));
                // For a pin group the same two list views hold pins: SYS is added, VDD is removed,
                // and the XML gains a PinReference for SYS.
                Check(fixture.FindControl<ListView>("systemRelayListView"), "SYS", true);
                Check(fixture.FindControl<ListView>("siteRelayListView"), "VDD", false);
                Assert.Equal(new[] { "SYS" }, fixture.Model.PinReferences["G1"].ToArray());
                Assert.Contains("<PinReference pin=\"SYS\" />", fixture.Controller.GetXml());
            }
        }
    }
}
