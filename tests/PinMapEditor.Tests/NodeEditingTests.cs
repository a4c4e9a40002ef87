/*
 * Covers editing single nodes of the pin map tree. It tests inserting from placeholders and menus,
 * the edit panel's fields, instrument conversion, cut, copy, paste and drag, site numbering, the
 * insertion buttons and comments. Most tests select a node through the fixture, which returns a
 * NodeEditor for it, then call the controller or that editor and check the XML text, the model's
 * lookup tables or the selection. Several also undo, so each change must form a single undoable
 * step. Some show the form to drive its real controls.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.PinMapFramework.Editor;
using Xunit;

namespace PinMapEditor.Tests
{
    public class NodeEditingTests
    {
        [Fact]
        public void InsertsFromTheInsertPlaceholderWithAUniqueNameAndStartsRenaming()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                // The last child of Pins is the insert placeholder, displayed as 'Add pins here'.
                XmlNode pins = fixture.Find("Pins");
                XmlNode insertHere = pins.LastChild;
                Assert.IsType<InsertHereNode>(insertHere);
                Assert.Equal("Add pins here", NodeEditor.Create(fixture.Controller, insertHere).DisplayName);

                // Alt+I on the placeholder offers the insertions of its parent.
                fixture.Select(insertHere);
                // The insertion lands just before the placeholder, which stays last. The new pin
                // is named DUTPin1, and its display name can be edited at once.
                EditorFixture.Click(NodeEditor.Create(fixture.Controller, insertHere).GetParentInsertionActions("test"), "DUT Pin");

                XmlNode inserted = fixture.Controller.SelectedNode;
                Assert.Equal("DUTPin", inserted.LocalName);
                Assert.Same(insertHere, inserted.NextSibling);
                Assert.Equal("DUTPin1", inserted.Attributes["name"].Value);
                Assert.True(NodeEditor.Create(fixture.Controller, inserted).CanEditDisplayName);
                // Undo removes the insertion, leaving the sample's three pins whose element names
                // end in Pin.
                fixture.Controller.Undo();
                Assert.Equal(3, fixture.Find("Pins").ChildNodes.Cast<XmlNode>().Count(node => node.LocalName.EndsWith("Pin")));
            }
        }

        [Fact]
        public void FieldsOfTheEditPanelWriteTheirAttributes()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                NodeEditor editor = fixture.Select(fixture.Find("NIDigitalPatternInstrument"));
                // The digital pattern instrument's panel shows exactly these four fields, in this
                // order.
                Assert.Equal(new[] { NodeFields.Name, NodeFields.NumberOfChannels, NodeFields.InstrumentGroup, NodeFields.InstrumentTypeSelector },
                    editor.ShownFields.ToArray());
                // Setting the channel count writes it to the numberOfChannels attribute.
                editor.SetFieldValue(null, NodeFields.NumberOfChannels, "64", false);
                Assert.Equal("64", fixture.Find("NIDigitalPatternInstrument").Attributes["numberOfChannels"].Value);

                // An optional attribute is kept only while it has a value.
                editor.SetFieldValue(null, NodeFields.InstrumentGroup, "", false);
                Assert.Null(fixture.Find("NIDigitalPatternInstrument").Attributes["group"]);

                XmlNode connection = fixture.Find("Connection");
                editor = fixture.Select(connection);
                // The pin and instrument fields offer the names defined in the map, in document
                // order. Channel offers no list and returns null.
                Assert.Equal(new[] { "VDD", "A0" }, editor.GetPossibleDisplayValues(NodeFields.DUTPin, false));
                Assert.Equal(new[] { "SMU1", "Dig1", "RD1" }, editor.GetPossibleDisplayValues(NodeFields.Instrument, false));
                Assert.Null(editor.GetPossibleDisplayValues(NodeFields.Channel, false));
            }
        }

        [Fact]
        public void ShowingAnElementDoesNotChangeIt()
        {
            // A deembeddingFilePath is added to the VDD connection, so the check also covers an
            // attribute beyond the usual four.
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap.Replace("<Connection pin=\"VDD\" siteNumber=\"0\" instrument=\"SMU1\" channel=\"0\" />",
                "<Connection pin=\"VDD\" siteNumber=\"0\" instrument=\"SMU1\" channel=\"0\" deembeddingFilePath=\"x.s2p\" />")))
            {
                string xml = fixture.Controller.GetXml();
                // The nodes are listed with ToList before any panel is built. Building every panel
                // must leave the text unchanged and add no undo step.
                foreach (XmlNode node in fixture.Controller.GetRootNode().SelectNodes("//*").Cast<XmlNode>().ToList())
                {
                    fixture.Select(node).GetEditPanel();
                }
                Assert.Equal(xml, fixture.Controller.GetXml());
                Assert.False(fixture.Controller.CanUndo());
            }
        }

        [Fact]
        public void ConvertingAnInstrumentKeepsItsName()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                NodeEditor editor = fixture.Select(fixture.Find("NIDigitalPatternInstrument"));
                // Converting Dig1 to a Scope keeps its name, and the model's type table maps Dig1
                // to the new element name.
                EditorFixture.Click(editor.GetParentConversionActions("test"), "Scope");
                XmlNode converted = fixture.Controller.SelectedNode;
                Assert.Equal("NIScopeInstrument", converted.LocalName);
                Assert.Equal("Dig1", converted.Attributes["name"].Value);
                Assert.Equal("NIScopeInstrument", fixture.Model.InstrumentTypes["Dig1"]);

                // A choice in the panel's list, with the mouse, converts it once.
                fixture.Editor.Show();
                // A mouse choice sets SelectedItem and then raises SelectionChangeCommitted, which
                // is called here through its protected handler.
                ComboBox typeList = fixture.FindControl<ComboBox>("Scope");
                typeList.Select();
                typeList.SelectedItem = "RFSA";
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(typeList, new object[] { System.EventArgs.Empty });
                // The converted instrument is the second child of Instruments. One undo reverts
                // RFSA to Scope, which shows the choice converted only once.
                Assert.Equal("NIRFSAInstrument", fixture.Find("Instruments").ChildNodes[1].LocalName);
                fixture.Controller.Undo();
                Assert.Equal("NIScopeInstrument", fixture.Find("Instruments").ChildNodes[1].LocalName);
            }
        }

        [Fact]
        public void DeletingAPinDeletesWhatReferredToIt()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                XmlNode vdd = fixture.Find("DUTPin", "VDD");
                fixture.Select(vdd);
                // Cutting VDD removes every mention of it from the text, leaves A0 selected, and
                // raises no runtime error.
                Assert.True(fixture.Controller.Cut(true));
                string xml = fixture.Controller.GetXml();
                Assert.DoesNotContain("VDD", xml);
                Assert.Equal("A0", fixture.Controller.SelectedNode.Attributes["name"].Value);
                Assert.Null(fixture.Model.RuntimeError);
            }
        }

        [Fact]
        public void DeletingAnRFPortModuleDeletesItsRoutes()
        {
            // Adds an RF port module Port1 and a multiplexed route that names it as its
            // multiplexer.
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap
                .Replace("<Instruments>", "<Instruments>\n    <NI5530RFPortModule name=\"Port1\" />")
                .Replace("<Connections>", "<Connections>\n    <MultiplexedConnection instrument=\"Dig1\" channel=\"2\">\n      <MultiplexedDUTPinRoute pin=\"A0\" siteNumber=\"1\" multiplexer=\"Port1\" routeName=\"R\" />\n    </MultiplexedConnection>")))
            {
                Assert.Null(fixture.Model.RuntimeError);
                fixture.Select(fixture.Find("NI5530RFPortModule"));
                // Cutting the module removes the route too, so no mention of Port1 is left.
                Assert.True(fixture.Controller.Cut(true));
                Assert.DoesNotContain("Port1", fixture.Controller.GetXml());
                Assert.Null(fixture.Model.RuntimeError);
            }
        }

        [Fact]
        public void PlaceholdersAndCommentsOfferNoConversion()
        {
            // The comment becomes the first child of Instruments, so FirstChild is the comment and
            // LastChild is the placeholder.
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap.Replace("<Instruments>", "<Instruments><!--note-->")))
            {
                // The parent's insertion items and conversion items both offer "RFSA".
                fixture.Select(fixture.Find("NIDigitalPatternInstrument"));
                Assert.Equal(2, fixture.Controller.GetContextMenu().Items.Cast<ToolStripItem>().Count(item => item.Text == "RFSA"));
                // On the placeholder and on the comment, only the parent's insertion item is
                // offered, with no conversion.
                foreach (XmlNode node in new[] { fixture.Find("Instruments").LastChild, fixture.Find("Instruments").FirstChild })
                {
                    fixture.Select(node);
                    Assert.Equal(1, fixture.Controller.GetContextMenu().Items.Cast<ToolStripItem>().Count(item => item.Text == "RFSA"));
                }
            }
        }

        [Fact]
        public void SectionsCannotBeCutOrCopied()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                // Sections refuse both cut and copy, and the refusals add nothing to undo.
                fixture.Select(fixture.Find("Pins"));
                Assert.False(fixture.Controller.Cut(true));
                Assert.False(fixture.Controller.Copy());
                Assert.False(fixture.Controller.CanUndo());
            }
        }

        [Fact]
        public void PastingAPinIntoAPinGroupMakesAPinReference()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                XmlNode group = fixture.Find("PinGroup", "G1");
                fixture.Select(group);
                // Pasting A0 onto the group appends a reference after VDD instead of copying the
                // pin, so Pins still holds two DUT pins.
                Assert.True(fixture.Controller.Paste(fixture.Find("DUTPin", "A0"), true));
                Assert.Equal(new[] { "VDD", "A0" }, fixture.Model.PinReferences["G1"].ToArray());
                Assert.Equal(2, fixture.Find("Pins").ChildNodes.Cast<XmlNode>().Count(node => node.LocalName == "DUTPin"));

                // A pin already referred to cannot be pasted again.
                fixture.Select(group);
                Assert.False(fixture.Controller.Paste(fixture.Find("DUTPin", "A0"), true));
            }
        }

        [Fact]
        public void CopyAndPasteGivesTheCopyAUniqueName()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                XmlNode a0 = fixture.Find("DUTPin", "A0");
                fixture.Select(a0);
                // Paste with null places the copy right after A0 and names it A1, a name not yet
                // used in the map.
                Assert.True(fixture.Controller.Copy());
                Assert.True(fixture.Controller.Paste(null, true));
                Assert.Equal("A1", fixture.Controller.SelectedNode.Attributes["name"].Value);
                Assert.Same(a0, fixture.Controller.SelectedNode.PreviousSibling);
                Assert.Contains("<DUTPin name=\"A1\" />", fixture.Controller.GetXml());
            }
        }

        [Fact]
        public void DraggingMovesANode()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                XmlNode sys = fixture.Find("SystemPin");
                XmlNode vdd = fixture.Find("DUTPin", "VDD");
                // Dragging SYS onto VDD places it right after VDD, giving the order VDD, SYS, A0
                // once the placeholder is filtered out.
                fixture.Controller.Drag(sys, vdd, true);
                Assert.Equal(new[] { "VDD", "SYS", "A0" }, fixture.Find("Pins").ChildNodes.Cast<XmlNode>()
                    .Where(node => node is XmlElement && !(node is InsertHereNode)).Select(node => node.Attributes["name"].Value).ToArray());

                // Dropping a node into itself changes nothing.
                fixture.Controller.Drag(fixture.Find("PinGroup"), fixture.Find("PinReference"), true);
                Assert.Equal("PinGroup", fixture.Find("PinReference").ParentNode.LocalName);
            }
        }

        [Fact]
        public void NumberOfSitesAddsAndRemovesNumberedSites()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                NodeEditor editor = fixture.Select(fixture.Find("Sites"));
                // Four sites give site numbers 0 to 3. Setting the count to 1 then shows 1.
                editor.SetFieldValue(null, NodeFields.NumberOfSites, "4", false);
                Assert.Equal(new[] { "0", "1", "2", "3" }, editor.GetPossibleDisplayValues(NodeFields.SiteNumber, false));
                editor.SetFieldValue(null, NodeFields.NumberOfSites, "1", false);
                Assert.Equal("1", editor.GetFieldDisplayValue(NodeFields.NumberOfSites));

                // A value that is not a number changes nothing, and the field shows the number again.
                fixture.Editor.Show();
                // Typing x and moving focus to the tree rejects the text, and both the box and the
                // field show 1 again.
                TextBox numberOfSites = fixture.FindControl<TextBox>("1");
                numberOfSites.Select();
                numberOfSites.Text = "x";
                fixture.FindControl<TreeView>().Select();
                Assert.Equal("1", numberOfSites.Text);
                Assert.Equal("1", editor.GetFieldDisplayValue(NodeFields.NumberOfSites));
            }
        }

        [Fact]
        public void InsertionButtonsInsertIntoTheShownNode()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Editor.Show();
                fixture.Select(fixture.Find("Sites")).SetFieldValue(null, NodeFields.NumberOfSites, "3", false);
                // The buttons sit two levels inside the InsertionButtonsControl. Clicking Site
                // raises the count from 3 to 4 and selects the new site, numbered 3.
                Control buttons = fixture.FindControl<InsertionButtonsControl>().Controls[0].Controls[0];
                Button siteButton = buttons.Controls.OfType<Button>().First(button => button.Text == "Site");
                siteButton.PerformClick();
                Assert.Equal("4", NodeEditor.Create(fixture.Controller, fixture.Find("Sites")).GetFieldDisplayValue(NodeFields.NumberOfSites));
                Assert.Equal("3", fixture.Controller.SelectedNode.Attributes["siteNumber"].Value);
            }
        }

        [Fact]
        public void CommentsAreInsertedAndEdited()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                NodeEditor editor = fixture.Select(fixture.Find("Relays"));
                // Comment is one of the insertion items of Relays. The new comment is selected,
                // and its text is set through the Comment field.
                EditorFixture.Click(editor.GetInsertionMenuItems("test"), "Comment");
                XmlNode comment = fixture.Controller.SelectedNode;
                Assert.IsAssignableFrom<XmlComment>(comment);
                NodeEditor.Create(fixture.Controller, comment).SetFieldValue(null, NodeFields.Comment, "note", false);
                Assert.Contains("<!--note-->", fixture.Controller.GetXml());
            }
        }
    }
}
