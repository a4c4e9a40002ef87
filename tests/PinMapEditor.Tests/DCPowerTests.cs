/*
 * Tests DC power instruments: the upgrade of legacy instruments that have no channel groups,
 * whether a new instrument gets a channel group, and the channel groups grid writing and undoing
 * an edit. The legacy cases use the sample map with two extra instruments that have no children,
 * alongside SMU1, which has a channel group.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class DCPowerTests
    {
        /// <summary>
        /// Spliced in before NIDigitalPatternInstrument by Replace, so the two legacy instruments
        /// sit next to SMU1 inside Instruments.
        /// </summary>
        private const string LegacyInstruments = "<NIDCPowerInstrument name=\"SMU2\" numberOfChannels=\"2\" />\n" +
            "    <NIDCPowerInstrument name=\"SMU3\" numberOfChannels=\"1\" />\n    <NIDigitalPatternInstrument";

        [Fact]
        public void ALegacyInstrumentIsUpgradedToChannelGroupsWithTheOthers()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap.Replace("<NIDigitalPatternInstrument", LegacyInstruments)))
            {
                // The editor is shown so that the button can take focus; Focus returns false for a
                // control that is not visible.
                fixture.Editor.Show();
                // Selecting a legacy instrument offers the upgrade field.
                Assert.Contains(NodeFields.DCPowerUpgradeToChannelExpansion, fixture.Select(fixture.Find("NIDCPowerInstrument", "SMU2")).ShownFields);
                Button upgrade = fixture.FindControl<Button>("Upgrade to channel groups");
                Assert.True(upgrade.Focus());
                upgrade.PerformClick();
                // The keys keep reaching the editor.
                Assert.True(fixture.Editor.ContainsFocus);

                // The upgrade covers channels 0 to numberOfChannels - 1: SMU2 with 2 channels gets
                // "0-1", and SMU3 with 1 channel gets "0"; line endings are normalized before
                // comparing.
                Assert.Contains("<NIDCPowerInstrument name=\"SMU2\" numberOfChannels=\"2\">\n      <ChannelGroup name=\"CommonDCPowerChannelGroup\" channels=\"0-1\" />",
                    fixture.Controller.GetXml().Replace("\r\n", "\n"));
                Assert.Equal("0", fixture.Find("NIDCPowerInstrument", "SMU3").FirstChild.Attributes["channels"].Value);
                // Once the upgrade is done, no legacy instrument remains, and a fresh node editor
                // for SMU2 shows its channel groups.
                Assert.False(fixture.Model.ContainsLegacyDCPowerInstruments);
                Assert.Contains(NodeFields.ChannelGroups, NodeEditor.Create(fixture.Controller, fixture.Find("NIDCPowerInstrument", "SMU2")).ShownFields);
                Assert.NotNull(fixture.FindControl<DataGridView>("channelGroupsDataGridView"));
            }
        }

        [Fact]
        public void ANewInstrumentGetsAChannelGroupUnlessLegacyOnesRemain()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                EditorFixture.Click(fixture.Select(fixture.Find("Instruments")).GetInsertionMenuItems("test"), "DCPower");
                // With no legacy instrument in the map, the new instrument's first child carries
                // channels "0-3".
                Assert.Equal("0-3", fixture.Controller.SelectedNode.FirstChild.Attributes["channels"].Value);
            }
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap.Replace("<NIDigitalPatternInstrument", LegacyInstruments)))
            {
                EditorFixture.Click(fixture.Select(fixture.Find("Instruments")).GetInsertionMenuItems("test"), "DCPower");
                // With legacy instruments still in the map, the new instrument gets no child at
                // all.
                Assert.Null(fixture.Controller.SelectedNode.FirstChild);
            }
        }

        [Fact]
        public void TheChannelGroupsGridWritesItsCells()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Select(fixture.Find("NIDCPowerInstrument"));
                DataGridView grid = fixture.FindControl<DataGridView>("channelGroupsDataGridView");
                // Row 0, column 1 holds the channels of the sample's only channel group, and Undo
                // puts back the value the cell edit replaced.
                Assert.Equal("0-3", grid.Rows[0].Cells[1].Value);
                grid.Rows[0].Cells[1].Value = "0-1";
                Application.DoEvents();
                Assert.Equal("0-1", fixture.Find("ChannelGroup").Attributes["channels"].Value);
                fixture.Controller.Undo();
                Assert.Equal("0-3", fixture.Find("ChannelGroup").Attributes["channels"].Value);
            }
        }
    }
}
