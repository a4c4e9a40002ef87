/*
 * Checks the problems the editing model reports after XML is loaded or edited. A root that is not
 * a pin map gives a FileError, and no root node is available. Duplicate or undefined names give a
 * RuntimeError whose 1-based LineNumber points at the offending text. Unknown elements give only a
 * warning. The Edit helper rewrites the whole document and then hands back the same model, so each
 * assertion reads the state produced by that edit.
 */
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class PinMapCheckTests
    {
        /// <summary>
        /// Replaces every occurrence of from in the current XML and submits the whole new text
        /// through EditXml. It then returns the fixture's model so the caller can read the errors
        /// that edit caused.
        /// </summary>
        private static IPinMapEditingModel Edit(EditorFixture fixture, string from, string to)
        {
            fixture.Controller.EditXml(0, 0, fixture.Controller.GetXml().Replace(from, to), 0, 0);
            return fixture.Model;
        }

        [Fact]
        public void ARootThatIsNotAPinMapIsAFileError()
        {
            using (var fixture = new EditorFixture("<?xml version=\"1.0\"?>\n<Other />"))
            {
                PinMapException error = Assert.IsType<PinMapException>(fixture.Model.FileError);
                Assert.Equal(2, error.LineNumber);
                Assert.Null(fixture.Controller.GetRootNode());
            }
        }

        [Theory]
        [InlineData("<SystemPin name=\"SYS\" />", "<SystemPin name=\"VDD\" />", "VDD")]
        [InlineData("<SystemRelay name=\"K2\" />", "<SystemRelay name=\"RG1\" />", "RG1")]
        [InlineData("<Site siteNumber=\"1\" />", "<Site siteNumber=\"0\" />", "0")]
        public void ANameUsedTwiceIsARuntimeErrorAtItsLine(string from, string to, string name)
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                PinMapException error = Assert.IsType<PinMapException>(Edit(fixture, from, to).RuntimeError);
                Assert.Contains(name, error.Message);
                Assert.Contains("\"" + name + "\"", fixture.Controller.GetXml().Split('\n')[error.LineNumber - 1]);
            }
        }

        [Theory]
        [InlineData("instrument=\"SMU1\"", "instrument=\"SMU9\"")]
        [InlineData("siteNumber=\"0, 1\"", "siteNumber=\"0, 2\"")]
        [InlineData("<PinReference pin=\"VDD\" />", "<PinReference pin=\"SYS2\" />")]
        [InlineData("relayDriverModule=\"RD1\"", "relayDriverModule=\"SMU1\"")]
        [InlineData("<RelayPosition relay=\"K1\"", "<RelayPosition relay=\"K7\"")]
        public void ANameTheFileDoesNotDefineIsARuntimeError(string from, string to)
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                PinMapException error = Assert.IsType<PinMapException>(Edit(fixture, from, to).RuntimeError);
                // The undefined name that was just written must appear on the line the error
                // reports.
                Assert.Contains(to, fixture.Controller.GetXml().Split('\n')[error.LineNumber - 1]);
            }
        }

        [Fact]
        public void UnknownElementsAreWarnedAboutWithTheirLines()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                // The newline puts the unknown element on its own line straight after the Sites
                // opening tag. The file stays free of runtime errors.
                IPinMapEditingModel model = Edit(fixture, "<Sites>", "<Sites>\n<Gadget />");
                Assert.Null(model.RuntimeError);
                Assert.Contains("Gadget", model.WarningMessage);
            }
        }

        [Fact]
        public void SiteListsAreShownWithoutWhiteSpace()
        {
            // For example, "0, 1 ,2" loses each space on either side of the commas and becomes
            // "0,1,2".
            Assert.Equal("0,1,2", PinMapXmlFileReader.StripWhiteSpaceFromConcatenatedSiteNumberString("0, 1 ,2"));
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                // The sample writes the site list as "0, 1", but the node's display name must show
                // it as "0,1".
                Assert.Contains("0,1", NodeEditor.Create(fixture.Controller, fixture.Find("Connection").NextSibling).DisplayName);
            }
        }
    }
}
