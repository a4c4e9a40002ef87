using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class FileEditingTests
    {
        [Fact]
        public void OpensAFileShowsItAndSavesItBack()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                Assert.Equal("Pin Map Editor - " + Path.GetFileName(fixture.FilePath), fixture.Editor.Text);
                Assert.Null(fixture.Model.FileError);
                Assert.Null(fixture.Model.RuntimeError);
                Assert.Null(fixture.Model.WarningMessage);

                fixture.Select(fixture.Find("DUTPin", "A0")).SetFieldValue(null, NodeFields.Name, "A1", false);
                Assert.EndsWith("*", fixture.Editor.Text);

                string copy = fixture.FilePath + ".copy.pinmap";
                fixture.Controller.Save(copy, copy);
                string saved = File.ReadAllText(copy);
                File.Delete(copy);
                Assert.Contains("<DUTPin name=\"A1\" />", saved);
                Assert.DoesNotContain("InsertHere", saved);
                Assert.False(fixture.Controller.UserModified);
                Assert.Equal("Pin Map Editor - " + Path.GetFileName(copy), fixture.Editor.Text);
            }
        }

        [Fact]
        public void NewPinMapHasTheSectionsTheTreeShows()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Controller.New(true);
                Assert.True(fixture.Controller.IsNew());
                Assert.Equal("Pin Map Editor", fixture.Editor.Text);
                string[] sections = fixture.Controller.GetRootNode().ChildNodes.Cast<XmlNode>().Select(node => node.LocalName).ToArray();
                Assert.Equal(new[] { "Instruments", "Pins", "PinGroups", "Sites", "Relays", "RelayGroups", "RelayConfigurations", "Connections" }, sections);
            }
        }

        [Fact]
        public void EveryElementThatTakesChildrenHasItsPlaceholderAlsoWhenEmpty()
        {
            using (var fixture = new EditorFixture(Regex.Replace(EditorFixture.SamplePinMap, "<PinGroups>.*</PinGroups>", "<PinGroups />", RegexOptions.Singleline)))
            {
                string xml = fixture.Controller.GetXml();
                Assert.Contains("<PinGroups />", xml);
                Assert.IsType<InsertHereNode>(fixture.Find("PinGroups").LastChild);

                fixture.Select(fixture.Find("PinGroups"));
                EditorFixture.Click(fixture.Controller.GetContextMenu(), "Pin Group");
                Assert.IsType<InsertHereNode>(fixture.Controller.SelectedNode.LastChild);

                fixture.Controller.New(true);
                Assert.All(fixture.Controller.GetRootNode().ChildNodes.Cast<XmlNode>(), section => Assert.IsType<InsertHereNode>(section.LastChild));
            }
        }

        [Fact]
        public void EveryEditUndoesAndRedoes()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                string before = fixture.Controller.GetXml();
                fixture.Select(fixture.Find("Instruments"));
                EditorFixture.Click(fixture.Controller.GetContextMenu(), "DMM");
                string after = fixture.Controller.GetXml();
                Assert.Contains("<NIDmmInstrument name=\"DMM1\"", after);

                fixture.Controller.Undo();
                Assert.Equal(before, fixture.Controller.GetXml());
                Assert.False(fixture.Controller.UserModified);
                fixture.Controller.Redo();
                Assert.Equal(after, fixture.Controller.GetXml());
                Assert.Equal("NIDmmInstrument", fixture.Controller.SelectedNode.LocalName);
                Assert.False(fixture.Controller.CanRedo());
            }
        }

        [Fact]
        public void MalformedXmlTextShowsItsLineAndDisablesTheTreeUntilMended()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                string xml = fixture.Controller.GetXml();
                string broken = xml.Replace("<DUTPin name=\"A0\" />", "<DUTPin name=\"A0\">");
                fixture.Controller.EditXml(0, 0, broken, 0, 0);

                PinMapException error = Assert.IsType<PinMapException>(fixture.Model.FileError);
                Assert.True(error.LineNumber > 1);
                Assert.Null(fixture.Controller.GetRootNode());
                Assert.Equal(broken, fixture.Controller.GetXml());

                fixture.Controller.EditXml(0, 0, xml.Replace("\"A0\"", "\"A2\""), 0, 0);
                Assert.Null(fixture.Model.FileError);
                Assert.Equal("A2", fixture.Find("DUTPin", "A2").Attributes["name"].Value);
                fixture.Controller.Undo();
                Assert.NotNull(fixture.Model.FileError);
            }
        }
    }
}
