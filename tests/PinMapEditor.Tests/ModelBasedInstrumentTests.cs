using System.Linq;
using System.Xml;
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class ModelBasedInstrumentTests
    {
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
                XmlNode instrument = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                Assert.Equal("RF", instrument.Attributes["category"].Value);
                Assert.Equal("Transceiver", instrument.Attributes["subcategory"].Value);
                Assert.Equal(new[] { "Transmitter", "Receiver" }, instrument.ChildNodes.Cast<XmlNode>().Select(r => r.Attributes["owner"].Value));
                Assert.Equal("10", instrument.SelectSingleNode(".//*[@propertyName='NumberOfAverages']/@propertyValue").Value);
                Assert.Equal("ModelBasedInstrument1 {RF, Transceiver}", NodeEditor.Create(fixture.Controller, instrument).DisplayName);

                NodeEditor editor = NodeEditor.Create(fixture.Controller, instrument);
                Assert.Contains(NodeFields.ModelBasedInstrumentResources, editor.ShownFields);
                Assert.Contains("SamplePowerSupply", editor.GetPossibleDisplayValues(NodeFields.InstrumentModel, false));
                Assert.Null(fixture.Model.RuntimeError);
            }
        }

        [Fact]
        public void AValueThatDoesNotFitItsPropertyIsARuntimeError()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                XmlNode instrument = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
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

        [Fact]
        public void DeembeddingFieldsShowWhereTheInstrumentSupportsDeembedding()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                XmlNode transceiver = InsertModelBasedInstrument(fixture, "SampleRFTransceiver");
                XmlNode supply = InsertModelBasedInstrument(fixture, "SamplePowerSupply");
                NodeEditor connection = fixture.Select(fixture.Find("Connection"));
                Assert.DoesNotContain(NodeFields.DeembeddingFilePath, connection.ShownFields);

                connection.SetFieldValue(null, NodeFields.Instrument, transceiver.Attributes["name"].Value, false);
                Assert.Contains(NodeFields.DeembeddingFilePath, NodeEditor.Create(fixture.Controller, fixture.Find("Connection")).ShownFields);

                connection.SetFieldValue(null, NodeFields.Instrument, supply.Attributes["name"].Value, false);
                Assert.DoesNotContain(NodeFields.DeembeddingFilePath, NodeEditor.Create(fixture.Controller, fixture.Find("Connection")).ShownFields);
            }
        }
    }
}
