/*
 * Checks the connections grid on the sample map: its rows and cells, a new connection written to
 * the XML, a typed channel replacing the old one, a cleared cell removing its connection, and undo
 * restoring it.
 */
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class ConnectionsEditorTests
    {
        /// <summary>
        /// Finds a cell by the pin name in column 0 and by the column header text; First throws
        /// when there is no match, which fails the test.
        /// </summary>
        private static DataGridViewCell Cell(DataGridView grid, string pin, string header)
        {
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == pin);
            return row.Cells[grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index];
        }

        [Fact]
        public void AConnectionMadeInTheGridIsWrittenAndUndone()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Select(fixture.Find("Connections"));
                DataGridView grid = fixture.FindControl<DataGridView>();
                Assert.Equal(new[] { "VDD", "A0", "SYS" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                Assert.Equal("SMU1", Cell(grid, "VDD", "Site 0 Instrument").Value);
                Assert.Equal("0", Cell(grid, "VDD", "Site 0 Channel").Value);

                Cell(grid, "VDD", "Site 1 Instrument").Value = "SMU1";
                Cell(grid, "VDD", "Site 1 Channel").Value = "2";
                // DoEvents runs the grid's posted write before the XML is read.
                Application.DoEvents();
                Assert.Contains("<Connection pin=\"VDD\" siteNumber=\"1\" instrument=\"SMU1\" channel=\"2\" />", fixture.Controller.GetXml());

                // A channel typed into a cell that holds one replaces it.
                grid.CurrentCell = Cell(grid, "VDD", "Site 1 Channel");
                // BeginEdit(true) selects the cell's whole text, so setting SelectedText replaces
                // "2" with "3" instead of adding to it.
                grid.BeginEdit(true);
                ((ComboBox)grid.EditingControl).SelectedText = "3";
                grid.EndEdit();
                Application.DoEvents();
                Assert.Contains("<Connection pin=\"VDD\" siteNumber=\"1\" instrument=\"SMU1\" channel=\"3\" />", fixture.Controller.GetXml());

                // Clearing a cell removes the connection.
                Cell(grid, "VDD", "Site 0 Channel").Value = "";
                Application.DoEvents();
                Assert.DoesNotContain("siteNumber=\"0\" instrument=\"SMU1\"", fixture.Controller.GetXml());

                fixture.Controller.Undo();
                // The grid is looked up again after Undo, so the check is made on the control the
                // editor shows afterwards.
                grid = fixture.FindControl<DataGridView>();
                Assert.Equal("0", Cell(grid, "VDD", "Site 0 Channel").Value);
            }
        }
    }
}
