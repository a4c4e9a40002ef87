/*
 * Drives the relay configurations grid the way a user does and checks both the cells and the XML
 * behind them. ChoosePosition selects a cell and raises F4 through the grid's protected OnKeyDown.
 * It then takes the popup menu from a private field of the grid's parent and clicks the wanted
 * item. The test reads each relay's column and the last column, which lists the final relay
 * states. It covers writing a position, a relay group setting every relay it refers to, removal by
 * "<no action>" and Undo.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PinMapEditor.Tests
{
    public class RelayConfigurationsEditorTests
    {
        /// <summary>Chooses a position in the cell's menu, as F4 on the cell and a click on the item do.</summary>
        private static void ChoosePosition(DataGridView grid, string configuration, string relay, string position)
        {
            // Picks the first row whose first cell holds the configuration name. First throws if
            // no row matches.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == configuration);
            // Columns are looked up by relay or group name, so the cell chosen is at the row's
            // intersection with that column.
            grid.CurrentCell = row.Cells[grid.Columns[relay].Index];
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.F4) });
            // Depends on the private field name of the grid's parent, so renaming that field
            // breaks this helper.
            var menu = (ContextMenuStrip)grid.Parent.GetType().GetField("positionContextMenuStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid.Parent);
            menu.Items.Cast<ToolStripItem>().First(item => item.Text == position).PerformClick();
            // Closes the menu so it does not stay open into the next choice.
            menu.Close();
        }

        [Fact]
        public void PositionsAreWrittenAndTheFinalStatesShown()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Editor.Show();
                fixture.Select(fixture.Find("RelayConfigurations"));
                DataGridView grid = fixture.FindControl<DataGridView>("relayConfigurationsDataGridView");
                DataGridViewRow row = grid.Rows[0];
                Assert.Equal("Closed", row.Cells["K1"].Value);
                Assert.Equal("<no action>", row.Cells["K2"].Value);
                // Only K1 appears in the final states, because K2 has no action.
                Assert.Equal("K1: Closed", row.Cells[grid.Columns.Count - 1].Value);

                ChoosePosition(grid, "RC1", "K2", "Open");
                Assert.Contains("<RelayPosition relay=\"K2\" position=\"Open\" />", fixture.Controller.GetXml());

                // A relay group's position applies to each relay it refers to.
                ChoosePosition(grid, "RC1", "RG1", "Open");
                // The grid is looked up again rather than reused, so the check reads the control
                // as it is after the group edit.
                grid = fixture.FindControl<DataGridView>("relayConfigurationsDataGridView");
                // RG1 set to Open overrides K1's earlier Closed and K2's Open. This gives "K1:
                // Open, K2: Open".
                Assert.Equal("K1: Open, K2: Open", grid.Rows[0].Cells[grid.Columns.Count - 1].Value);

                ChoosePosition(grid, "RC1", "K1", "<no action>");
                // Choosing "<no action>" removes the relay's RelayPosition element instead of
                // writing a position. Undo then brings that element back.
                Assert.DoesNotContain("<RelayPosition relay=\"K1\"", fixture.Controller.GetXml());
                fixture.Controller.Undo();
                Assert.Contains("<RelayPosition relay=\"K1\"", fixture.Controller.GetXml());
            }
        }
    }
}
