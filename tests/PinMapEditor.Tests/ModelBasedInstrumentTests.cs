/*
 * Tests the editor's handling of model-based instruments. It covers choosing a model, the
 * resources panel with one grid per resource, property validation, choice and file cells, and the
 * connection fields that depend on the instrument. InsertModelBasedInstrument is the shared first
 * step: it inserts the instrument under Instruments through the insertion menu and sets its model,
 * which fills in category, resources and default values. The grid tests drive each DataGridView
 * through its current cell, BeginEdit and EndEdit, and reach protected handlers and fields of
 * WinForms controls by reflection where no public call does the same.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class ModelBasedInstrumentTests
    {
        /// <summary>
        /// Inserts through the insertion menu of Instruments, sets the model on the new node, and
        /// returns the node selected after the model is set rather than the one read before it.
        /// </summary>
        private static XmlNode InsertModelBasedInstrument(EditorFixture fixture, string model)
        {
            EditorFixture.Click(fixture.Select(fixture.Find("Instruments")).GetInsertionMenuItems("test"), "ModelBasedInstrument");
            XmlNode instrument = fixture.Controller.SelectedNode;
            NodeEditor.Create(fixture.Controller, instrument).SetFieldValue(null, NodeFields.InstrumentModel, model, false);
            return fixture.Controller.SelectedNode;
        }

        [Fact]
        public void ChoosingAModelFillsCategoryAndResourcesWithTheDefaults()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                // SampleRFTransceiver gives category RF, subcategory Transceiver, resources owned
                // by Transmitter and Receiver in that order, and a NumberOfAverages default of 10.
                XmlNode instrument = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                Assert.Equal("RF", instrument.Attributes["category"].Value);
                Assert.Equal("Transceiver", instrument.Attributes["subcategory"].Value);
                Assert.Equal(new[] { "Transmitter", "Receiver" }, instrument.ChildNodes.Cast<XmlNode>().Select(r => r.Attributes["owner"].Value));
                Assert.Equal("10", instrument.SelectSingleNode(".//*[@propertyName='NumberOfAverages']/@propertyValue").Value);
                // The display name is the generated name ModelBasedInstrument1 followed by
                // category and subcategory in braces.
                Assert.Equal("ModelBasedInstrument1 {RF, Transceiver}", NodeEditor.Create(fixture.Controller, instrument).DisplayName);

                // A fresh editor for the node shows the resources field and still offers other
                // models. The defaults raise no runtime error.
                NodeEditor editor = NodeEditor.Create(fixture.Controller, instrument);
                Assert.Contains(NodeFields.ModelBasedInstrumentResources, editor.ShownFields);
                Assert.Contains("SamplePowerSupply", editor.GetPossibleDisplayValues(NodeFields.InstrumentModel, false));
                Assert.Null(fixture.Model.RuntimeError);
            }
        }

        [Fact]
        public void AClickBelowTheThumbOfTheResourcesPanelsBarScrollsItDown()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Editor.Show();
                InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                // mEditorPanel is the scrollable panel that hosts the resource grids.
                Panel panel = fixture.FindControl<Panel>("mEditorPanel");
                // The panel's own vertical bar, clicked in its track below the thumb as a user does.
                var bar = (ScrollBar)typeof(ScrollableControl).GetField("vscrollbar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel);
                // The point is half the bar's width across and bar.Width + 2 pixels above its
                // bottom. bar.Width stands for the height of the lower arrow button, which places
                // the point in the track just above that arrow.
                var click = new MouseEventArgs(MouseButtons.Left, 1, bar.Width / 2, bar.Height - bar.Width - 2, 0);
                // Mouse down, then mouse up, as a click delivers them, through the bar's protected
                // handlers.
                foreach (string method in new[] { "OnMouseDown", "OnMouseUp" })
                {
                    typeof(Control).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bar, new object[] { click });
                }
                // The click scrolled the panel down and not sideways.
                Assert.True(panel.VerticalScroll.Value > 0);
                Assert.Equal(0, panel.HorizontalScroll.Value);
            }
        }

        [Fact]
        public void AValueThatDoesNotFitItsPropertyIsARuntimeError()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                XmlNode instrument = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                // Writing "many" to NumberOfAverages yields exactly one validation error, naming
                // the Receiver resource and the property. Undo clears it.
                XmlNode averages = instrument.SelectSingleNode(".//*[@propertyName='NumberOfAverages']");
                NodeEditor.Create(fixture.Controller, instrument).UpdateModelBasedInstrumentResourceProperty(averages, "NumberOfAverages", "many");

                var error = Assert.IsType<PinMapModelBasedInstrumentPropertyValidationException>(fixture.Model.RuntimeError);
                var validationError = Assert.Single(error.ValidationErrors);
                Assert.Equal("Receiver", validationError.Resource);
                Assert.Equal("NumberOfAverages", validationError.Property);
                fixture.Controller.Undo();
                Assert.Null(fixture.Model.RuntimeError);
            }
        }

        /// <summary>Types the text into the cell of the property, as a user does, and commits it.</summary>
        private static void Type(DataGridView grid, int row, string text)
        {
            // Column 1 of the row is the cell that holds the property value. BeginEdit(true) opens
            // it, and setting the editing control's text followed by EndEdit commits it as typing
            // would.
            grid.CurrentCell = grid[1, row];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        /// <summary>Starts the edit of the property's cell, as a click on it does, and gives its editing control.</summary>
        private static Control BeginEdit(DataGridView grid, int row)
        {
            // Focus first, as a click gives it. For a choice cell the returned control is a
            // ComboBox.
            grid.Focus();
            grid.CurrentCell = grid[1, row];
            grid.BeginEdit(true);
            return grid.EditingControl;
        }

        [Fact]
        public void TypingIntoTheResourcesGridWritesThePropertyOrShowsItsError()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Editor.Show();
                XmlNode instrument = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                // Focus can only succeed on the shown form. Row 2 of Transmitter holds PowerLevel.
                Assert.True(fixture.FindControl<DataGridView>("Transmitter").Focus());
                Type(fixture.FindControl<DataGridView>("Transmitter"), 2, "-20");
                Assert.Equal("-20", instrument.SelectSingleNode(".//*[@propertyName='PowerLevel']/@propertyValue").Value);

                // A value that fails validation is still written to the attribute, and the cell
                // shows an error text rather than refusing it.
                Type(fixture.FindControl<DataGridView>("Receiver"), 1, "many");
                Assert.Equal("many", instrument.SelectSingleNode(".//*[@propertyName='NumberOfAverages']/@propertyValue").Value);
                Assert.NotEmpty(fixture.FindControl<DataGridView>("Receiver")[1, 1].ErrorText);

                // The keys keep reaching the editor, and one undo takes the edit back.
                Assert.True(fixture.Editor.ContainsFocus);
                // A single undo takes the invalid value back to the default 10.
                fixture.Controller.Undo();
                Assert.Contains("\"NumberOfAverages\" propertyValue=\"10\"", fixture.Controller.GetXml());
            }
        }

        [Fact]
        public void AChoiceCellsListOpensOnItsValueAndLeavingItChangesNothing()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Editor.Show();
                XmlNode instrument = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                // ReferenceClock, in row 4 of Transmitter, is set to RefIn from code, so the list
                // opened on that cell must show RefIn selected.
                XmlNode clock = instrument.SelectSingleNode(".//*[@propertyName='ReferenceClock']");
                NodeEditor.Create(fixture.Controller, instrument).UpdateModelBasedInstrumentResourceProperty(clock, "ReferenceClock", "RefIn");
                DataGridView grid = fixture.FindControl<DataGridView>("Transmitter");
                Assert.Equal("RefIn", ((ComboBox)BeginEdit(grid, 4)).SelectedItem);

                // Ending the edit without a choice adds no edit of its own, so the next undo
                // reverts the RefIn set before and restores OnboardClock.
                grid.EndEdit();
                fixture.Controller.Undo();
                Assert.Contains("\"ReferenceClock\" propertyValue=\"OnboardClock\"", fixture.Controller.GetXml());
            }
        }

        [Fact]
        public void AClickAfterAChoiceIsCommittedOpensTheNextCellsList()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Editor.Show();
                XmlNode instrument = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                // Row 3 of Transmitter holds OutputEnabled. Picking true in its list is not yet
                // committed while the edit stays open.
                DataGridView grid = fixture.FindControl<DataGridView>("Transmitter");
                ((ComboBox)BeginEdit(grid, 3)).SelectedItem = "true";

                // A click into the other grid commits the choice, which makes the grids again, then opens the cell's list.
                DataGridView clicked = fixture.FindControl<DataGridView>("Receiver");
                // Focus, the current cell and the protected OnCellMouseClick together reproduce a
                // click on row 3 of Receiver.
                clicked.Focus();
                clicked.CurrentCell = clicked[1, 3];
                typeof(DataGridView).GetMethod("OnCellMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(clicked, new object[] { new DataGridViewCellMouseEventArgs(1, 3, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
                Assert.Equal("true", instrument.SelectSingleNode(".//*[@propertyName='OutputEnabled']/@propertyValue").Value);

                // The grid is looked up again after the rebuild. Its editing control must be the
                // opened drop-down list.
                grid = fixture.FindControl<DataGridView>("Receiver");
                ComboBox list = Assert.IsType<DataGridViewComboBoxEditingControl>(grid.EditingControl);
                Assert.True(list.DroppedDown);
                // Choosing false and then moving focus to the other grid commits PreampEnabled.
                list.SelectedItem = "false";
                fixture.FindControl<DataGridView>("Transmitter").Focus();
                Assert.Equal("false", instrument.SelectSingleNode(".//*[@propertyName='PreampEnabled']/@propertyValue").Value);
            }
        }

        [Fact]
        public void AFilePickedRightAfterAListChoiceIsWrittenToo()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            using (var timer = new Timer { Interval = 50 })
            {
                fixture.Editor.Show();
                XmlNode instrument = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                // An empty file beside the pin map. The written value is expected as the bare name
                // calibration.s2p.
                string file = Path.Combine(Path.GetDirectoryName(fixture.FilePath), "calibration.s2p");
                File.WriteAllText(file, string.Empty);
                // Picks the file in the open file dialog, as a user does: types its path and presses Open.
                timer.Tick += (sender, e) =>
                {
                    // Every 50 ms, each visible form other than the editor is treated as the file
                    // dialog: its active control gets the path and its accept button is pressed.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form != fixture.Editor && form.Visible).ToList())
                    {
                        dialog.ActiveControl.Text = file;
                        dialog.AcceptButton.PerformClick();
                    }
                };
                // Started before the click because the dialog does not return until closed. The
                // ticks run in the dialog's message loop meanwhile.
                timer.Start();
                DataGridView grid = fixture.FindControl<DataGridView>("Receiver");
                ((ComboBox)BeginEdit(grid, 3)).SelectedItem = "false";
                // Refresh lays out the cell buttons, so the button over row 4's value cell can be
                // found by its bounds.
                grid.Refresh();

                // Single throws unless exactly one button overlaps that cell. The click opens the
                // dialog right after the uncommitted list choice, and both values must reach the
                // XML.
                grid.Controls.OfType<Button>().Single(button => button.Bounds.IntersectsWith(grid.GetCellDisplayRectangle(1, 4, false))).PerformClick();
                Assert.Contains("\"PreampEnabled\" propertyValue=\"false\"", fixture.Controller.GetXml());
                Assert.Contains("\"CalibrationFile\" propertyValue=\"calibration.s2p\"", fixture.Controller.GetXml());
                File.Delete(file);
            }
        }

        [Fact]
        public void DeembeddingFieldsShowWhereTheInstrumentSupportsDeembedding()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                // A transceiver and a power supply. The sample connection's instrument shows no
                // deembedding field.
                XmlNode transceiver = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                XmlNode supply = InsertModelBasedInstrument(fixture, "SamplePowerSupply");
                NodeEditor connection = fixture.Select(fixture.Find("Connection"));
                Assert.DoesNotContain(NodeFields.DeembeddingFilePath, connection.ShownFields);

                // Each check reads a new NodeEditor, because the shown fields follow the
                // connection's current instrument.
                connection.SetFieldValue(null, NodeFields.Instrument, transceiver.Attributes["name"].Value, false);
                Assert.Contains(NodeFields.DeembeddingFilePath, NodeEditor.Create(fixture.Controller, fixture.Find("Connection")).ShownFields);

                connection.SetFieldValue(null, NodeFields.Instrument, supply.Attributes["name"].Value, false);
                Assert.DoesNotContain(NodeFields.DeembeddingFilePath, NodeEditor.Create(fixture.Controller, fixture.Find("Connection")).ShownFields);
            }
        }
    }
}
