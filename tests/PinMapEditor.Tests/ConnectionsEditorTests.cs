using System.Linq;
using System.Windows.Forms;
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class ConnectionsEditorTests
    {
        private static DataGridView ShowGrid(EditorFixture fixture)
        {
            fixture.Select(fixture.Find("Connections"));
            DataGridView grid = FindGrid(fixture.Editor);
            // The grid writes once it is done with an edit, through a posted call that needs window handles.
            for (Control control = grid; control != null; control = control.Parent)
            {
                Assert.NotEqual(System.IntPtr.Zero, control.Handle);
            }
            return grid;
        }

        private static DataGridView FindGrid(Control control)
        {
            return control as DataGridView ?? control.Controls.Cast<Control>().Select(FindGrid).FirstOrDefault(grid => grid != null);
        }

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
                DataGridView grid = ShowGrid(fixture);
                Assert.Equal(new[] { "VDD", "A0", "SYS" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                Assert.Equal("SMU1", Cell(grid, "VDD", "Site 0 Instrument").Value);
                Assert.Equal("0", Cell(grid, "VDD", "Site 0 Channel").Value);

                Cell(grid, "VDD", "Site 1 Instrument").Value = "SMU1";
                Cell(grid, "VDD", "Site 1 Channel").Value = "2";
                Application.DoEvents();
                Assert.Contains("<Connection pin=\"VDD\" siteNumber=\"1\" instrument=\"SMU1\" channel=\"2\" />", fixture.Controller.GetXml());

                // Clearing a cell removes the connection.
                Cell(grid, "VDD", "Site 0 Channel").Value = "";
                Application.DoEvents();
                Assert.DoesNotContain("siteNumber=\"0\" instrument=\"SMU1\"", fixture.Controller.GetXml());

                fixture.Controller.Undo();
                grid = FindGrid(fixture.Editor);
                Assert.Equal("0", Cell(grid, "VDD", "Site 0 Channel").Value);
            }
        }
    }
}
