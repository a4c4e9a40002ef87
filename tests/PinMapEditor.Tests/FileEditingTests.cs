/*
 * Exercises the pin map editor's file handling end to end through an EditorFixture that loads a
 * sample pin map. It covers opening and saving, new documents, the insert placeholders, undo and
 * redo, malformed XML text, the OK and Cancel buttons with their save prompts, and the interplay
 * of typing and the undo keys. Each test builds its own fixture in a using block, so every test
 * starts from the same sample text. Edits go either through the controller and node editors
 * directly or through the form's controls and protected key handlers, reached by reflection.
 * MessageBoxAnswers is given the answers for the save prompts, and its Asked count records how
 * many prompts were shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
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
                // The title names the opened file. A file loaded without edits has no trailing
                // asterisk, and the model holds no file error, runtime error or warning.
                Assert.Equal("Pin Map Editor - " + Path.GetFileName(fixture.FilePath), fixture.Editor.Text);
                Assert.Null(fixture.Model.FileError);
                Assert.Null(fixture.Model.RuntimeError);
                Assert.Null(fixture.Model.WarningMessage);

                // Renaming A0 to A1 through its node editor marks the document as modified, which
                // the title shows as a trailing '*'.
                fixture.Select(fixture.Find("DUTPin", "A0")).SetFieldValue(null, NodeFields.Name, "A1", false);
                Assert.EndsWith("*", fixture.Editor.Text);

                // The save goes to a copy beside the opened file, so the sample file itself is not
                // written.
                string copy = fixture.FilePath + ".copy.pinmap";
                fixture.Controller.Save(copy, copy);
                string saved = File.ReadAllText(copy);
                File.Delete(copy);
                // The saved text holds the rename but none of the InsertHere placeholder nodes the
                // tree carries. Saving also clears UserModified and retitles the window after the
                // copy's name.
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
                // New(true) replaces the loaded map. The new document reports IsNew, and the title
                // carries no file name.
                fixture.Controller.New(true);
                Assert.True(fixture.Controller.IsNew());
                Assert.Equal("Pin Map Editor", fixture.Editor.Text);
                // The root's children, in order, must be exactly the eight sections the tree
                // lists.
                string[] sections = fixture.Controller.GetRootNode().ChildNodes.Cast<XmlNode>().Select(node => node.LocalName).ToArray();
                Assert.Equal(new[] { "Instruments", "Pins", "PinGroups", "Sites", "Relays", "RelayGroups", "RelayConfigurations", "Connections" }, sections);
            }
        }

        [Fact]
        public void EveryElementThatTakesChildrenHasItsPlaceholderAlsoWhenEmpty()
        {
            // With Singleline, '.*' spans line breaks, so the whole PinGroups section and its
            // children collapse to one empty element.
            using (var fixture = new EditorFixture(Regex.Replace(EditorFixture.SamplePinMap, "<PinGroups>.*</PinGroups>", "<PinGroups />", RegexOptions.Singleline)))
            {
                // The XML text keeps the empty section as '<PinGroups />', while in the tree the
                // section still ends with an InsertHereNode.
                string xml = fixture.Controller.GetXml();
                Assert.Contains("<PinGroups />", xml);
                Assert.IsType<InsertHereNode>(fixture.Find("PinGroups").LastChild);

                // Inserting a Pin Group from the context menu gives the new, childless group its
                // own placeholder as well.
                fixture.Select(fixture.Find("PinGroups"));
                EditorFixture.Click(fixture.Controller.GetContextMenu(), "Pin Group");
                Assert.IsType<InsertHereNode>(fixture.Controller.SelectedNode.LastChild);

                // After New, every section of the fresh map ends with a placeholder too.
                fixture.Controller.New(true);
                Assert.All(fixture.Controller.GetRootNode().ChildNodes.Cast<XmlNode>(), section => Assert.IsType<InsertHereNode>(section.LastChild));
            }
        }

        [Fact]
        public void EveryEditUndoesAndRedoes()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                // The text is taken before and after inserting a DMM from the context menu of
                // Instruments. The new instrument is named DMM1.
                string before = fixture.Controller.GetXml();
                fixture.Select(fixture.Find("Instruments"));
                EditorFixture.Click(fixture.Controller.GetContextMenu(), "DMM");
                string after = fixture.Controller.GetXml();
                Assert.Contains("<NIDmmInstrument name=\"DMM1\"", after);

                // Undo restores the text character for character and clears UserModified.
                fixture.Controller.Undo();
                Assert.Equal(before, fixture.Controller.GetXml());
                Assert.False(fixture.Controller.UserModified);
                // Redo restores the text and selects the inserted instrument again. With the only
                // edit redone, there is nothing left to redo.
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
                // Turning the self-closing A0 element into an open tag leaves it unclosed, so the
                // text no longer parses.
                string broken = xml.Replace("<DUTPin name=\"A0\" />", "<DUTPin name=\"A0\">");
                fixture.Controller.EditXml(0, 0, broken, 0, 0);

                // The parse failure is stored as a PinMapException whose line is past the first.
                // The tree has no root, and the broken text is kept exactly as entered.
                PinMapException error = Assert.IsType<PinMapException>(fixture.Model.FileError);
                Assert.True(error.LineNumber > 1);
                Assert.Null(fixture.Controller.GetRootNode());
                Assert.Equal(broken, fixture.Controller.GetXml());

                // Valid text with A0 renamed to A2 clears the error and rebuilds the tree. Undo
                // then returns to the broken text and brings its error back.
                fixture.Controller.EditXml(0, 0, xml.Replace("\"A0\"", "\"A2\""), 0, 0);
                Assert.Null(fixture.Model.FileError);
                Assert.Equal("A2", fixture.Find("DUTPin", "A2").Attributes["name"].Value);
                fixture.Controller.Undo();
                Assert.NotNull(fixture.Model.FileError);
            }
        }

        [Fact]
        public void OkThenNoToSavingReturnsThePathAndLeavesTheFile()
        {
            // No is the queued answer, so pressing OK after an edit asks once and the file is not
            // written.
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            using (var answers = new MessageBoxAnswers(DialogResult.No))
            {
                fixture.Select(fixture.Find("DUTPin", "A0")).SetFieldValue(null, NodeFields.Name, "A1", false);
                // The button is clicked from the Shown handler because ShowDialog does not return
                // until the dialog closes.
                fixture.Editor.Shown += (sender, e) => fixture.FindControl<Button>("okButton").PerformClick();
                fixture.Editor.ShowDialog();

                // One prompt was shown, OK counts as pressed, and the opened path is returned,
                // while the file still holds the sample text.
                Assert.Equal(1, answers.Asked);
                Assert.True(fixture.Editor.PressedOk);
                Assert.Equal(fixture.FilePath, fixture.Controller.Path);
                Assert.Equal(EditorFixture.SamplePinMap, File.ReadAllText(fixture.FilePath));
            }
        }

        [Fact]
        public void OkOnASpecificFileThatDoesNotExistYetWritesItAndItsFolder()
        {
            // A unique folder under the temp path that does not exist yet, so OK has to create the
            // folder as well as the file.
            string folder = Path.Combine(Path.GetTempPath(), "PinMapEditorTests", Guid.NewGuid().ToString());
            string file = Path.Combine(folder, "new.pinmap");
            // No answers are queued, and the test expects no prompt at all.
            using (var answers = new MessageBoxAnswers())
            using (var editor = new NationalInstruments.PinMapFramework.Editor.PinMapEditor(file, file, true, null, true))
            {
                editor.Show();
                // The title already names the file although nothing exists on disk yet.
                Assert.Equal("Pin Map Editor - new.pinmap", editor.Text);
                ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();

                // OK writes a new map, with its empty Pins section, without asking.
                Assert.Equal(0, answers.Asked);
                Assert.True(editor.PressedOk);
                Assert.Contains("<Pins />", File.ReadAllText(file));
            }
            // The folder and the written file are removed after the editor is disposed.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CancelWithChangesAsksOnceAndStaysOpenOnCancel()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            using (var answers = new MessageBoxAnswers(DialogResult.Cancel, DialogResult.No))
            {
                fixture.Select(fixture.Find("DUTPin", "A0")).SetFieldValue(null, NodeFields.Name, "A1", false);
                int askedAtFirstCancel = 0;
                // The first Cancel click asks, gets Cancel and keeps the dialog open. The second
                // click asks again, gets No and closes without saving.
                fixture.Editor.Shown += (sender, e) =>
                {
                    fixture.FindControl<Button>("cancelButton").PerformClick();
                    askedAtFirstCancel = answers.Asked;
                    fixture.FindControl<Button>("cancelButton").PerformClick();
                };

                // ShowDialog returns Cancel, the prompt count goes from 1 to 2, and the file keeps
                // the sample text.
                Assert.Equal(DialogResult.Cancel, fixture.Editor.ShowDialog());
                Assert.Equal(1, askedAtFirstCancel);
                Assert.Equal(2, answers.Asked);
                Assert.Equal(EditorFixture.SamplePinMap, File.ReadAllText(fixture.FilePath));
            }
        }

        [Fact]
        public void GoToErrorLineSelectsTheLineNamedAfterAnEmptyLine()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Editor.Show();
                // Line ends are reduced to '\n' so that splitting on '\n' below yields the lines
                // of the text.
                string broken = fixture.Controller.GetXml().Replace("\r\n", "\n").Replace("<DUTPin name=\"A0\" />", "<DUTPin name=\"A0\">");
                // The inner IndexOf finds the first '\n'. The outer one finds the second, and
                // inserting before it leaves an empty third line ahead of the error.
                broken = broken.Insert(broken.IndexOf('\n', broken.IndexOf('\n') + 1), "\n");
                fixture.Controller.EditXml(0, 0, broken, 0, 0);
                fixture.FindControl<Button>("gotoErrorLineButton").PerformClick();

                // The error line is 1-based, so line - 1 indexes the split text. The selection
                // must be that exact line, with the empty line before it counted.
                int line = ((PinMapException)fixture.Model.FileError).LineNumber;
                Assert.Equal(broken.Split('\n')[line - 1], fixture.FindControl<RichTextBox>("xmlRichTextBox").SelectedText);
            }
        }

        [Fact]
        public void UndoAndRedoRightAfterTypingTakeTheTypedTextFirst()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                fixture.Editor.Show();
                RichTextBox xml = fixture.FindControl<RichTextBox>("xmlRichTextBox");
                // type edits the text box directly, as typing does, by swapping one quoted value.
                // press calls the form's protected OnKeyDown with Ctrl plus the key.
                Action<string, string> type = (from, to) => xml.Text = xml.Text.Replace("\"" + from + "\"", "\"" + to + "\"");
                Action<Keys> press = keys => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(fixture.Editor, new object[] { new KeyEventArgs(Keys.Control | keys) });
                // One model edit, A0 to A1, is on the undo stack before any typing.
                fixture.Select(fixture.Find("DUTPin", "A0")).SetFieldValue(null, NodeFields.Name, "A1", false);

                // Ctrl+Z right after typing takes back the typed SYS2 first and leaves the model's
                // A1 rename in place.
                type("SYS", "SYS2");
                press(Keys.Z);
                Assert.Contains("\"A1\"", fixture.Controller.GetXml());
                Assert.DoesNotContain("\"SYS2\"", xml.Text);
                // Ctrl+Y right after new typing keeps VDD2 in the text and does not bring the
                // undone SYS2 back into the model.
                type("VDD", "VDD2");
                press(Keys.Y);
                Assert.Contains("\"VDD2\"", xml.Text);
                Assert.DoesNotContain("\"SYS2\"", fixture.Controller.GetXml());
                type("K2", "K3");
                // The Undo and Redo buttons behave like the keys. The typed K3 is dropped and
                // never reaches the model, and after K4 is typed, Redo keeps K4 and does not
                // restore K3.
                fixture.FindControl<Button>("undoButton").PerformClick();
                Assert.Contains("\"VDD2\"", xml.Text);
                Assert.DoesNotContain("\"K3\"", fixture.Controller.GetXml());
                type("K1", "K4");
                fixture.FindControl<Button>("redoButton").PerformClick();
                Assert.Contains("\"K4\"", xml.Text);
                Assert.DoesNotContain("\"K3\"", fixture.Controller.GetXml());
            }
        }

        [Fact]
        public void KeysTypedAfterCtrlZReachTheFocusedControl()
        {
            using (var fixture = new EditorFixture(EditorFixture.SamplePinMap))
            {
                // Windows message codes for key down, key up and character.
                const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_CHAR = 0x102;
                // The editor previews each key message sent to any of its controls.
                Func<int, Keys, bool> preview = (message, keys) => (bool)typeof(Control).GetMethod("ProcessKeyEventArgs", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(fixture.Editor, new object[] { Message.Create(fixture.Editor.Handle, message, (IntPtr)(int)keys, IntPtr.Zero) });
                // An edit to undo, so that Ctrl+Z has a visible effect.
                fixture.Select(fixture.Find("DUTPin", "A0")).SetFieldValue(null, NodeFields.Name, "A1", false);

                // The Ctrl+Z key down is handled by the editor and undoes the rename back to A0.
                Assert.True(preview(WM_KEYDOWN, Keys.Control | Keys.Z));
                Assert.Contains("\"A0\"", fixture.Controller.GetXml());
                // 26 is the control character that Ctrl+Z produces. The editor handles it too, so
                // it is not typed into the focused control.
                Assert.True(preview(WM_CHAR, (Keys)26));
                // Once Ctrl+Z is released, a plain character such as '5' is not handled by the
                // editor and passes on.
                preview(WM_KEYUP, Keys.Control | Keys.Z);
                // A grid's cell in edit does not pass its key downs to the editor, only its characters.
                Assert.False(preview(WM_CHAR, (Keys)'5'));
            }
        }
    }
}
