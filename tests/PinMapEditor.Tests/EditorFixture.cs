using System;
using System.IO;
using System.Linq;
using System.Xml;
using NationalInstruments.PinMapFramework.Editor;

// WinForms controls are made on one thread at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PinMapEditor.Tests
{
    /// <summary>
    /// Opens the editor, as the program does, on a pin map file written from the given XML text.
    /// </summary>
    sealed class EditorFixture : IDisposable
    {
        public EditorFixture(string xml)
        {
            FilePath = Path.Combine(Path.GetTempPath(), "PinMapEditorTests", Guid.NewGuid() + ".pinmap");
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, xml);
            Editor = new NationalInstruments.PinMapFramework.Editor.PinMapEditor(FilePath, FilePath, false, null, false);
        }

        public string FilePath { get; }
        public NationalInstruments.PinMapFramework.Editor.PinMapEditor Editor { get; }
        public IFileEditingController Controller => Editor.IFileEditingController;
        public IPinMapEditingModel Model => Controller.IPinMapEditingModel;

        /// <summary>The first element of the document with that local name (and name attribute, if given).</summary>
        public XmlNode Find(string localName, string name = null)
        {
            return Controller.GetRootNode().SelectNodes("//*[local-name()='" + localName + "']").Cast<XmlNode>()
                .First(node => name == null || PinMapEditingModel.GetAttributeValueOrEmptyString(node, "name") == name);
        }

        /// <summary>Selects the node, as a click in the tree does, and gives its node editor.</summary>
        public NodeEditor Select(XmlNode node)
        {
            Controller.SelectedNode = node;
            return NodeEditor.Create(Controller, node);
        }

        /// <summary>
        /// Finds the control of that type and name (or text) in the editor window; the window handles of it and its parents
        /// are made, since the edit panel's controls write their changes through posted calls.
        /// </summary>
        public T FindControl<T>(string name = null) where T : System.Windows.Forms.Control
        {
            T found = Find<T>(Editor, name);
            for (System.Windows.Forms.Control control = found; control != null; control = control.Parent)
            {
                Xunit.Assert.NotEqual(IntPtr.Zero, control.Handle);
            }
            return found;
        }

        private static T Find<T>(System.Windows.Forms.Control control, string name) where T : System.Windows.Forms.Control
        {
            if (control is T found && (name == null || found.Name == name || found.Text == name))
            {
                return found;
            }
            return control.Controls.Cast<System.Windows.Forms.Control>().Select(child => Find<T>(child, name)).FirstOrDefault(child => child != null);
        }

        /// <summary>Clicks the menu item with that text.</summary>
        public static void Click(System.Windows.Forms.ContextMenuStrip menu, string text)
        {
            menu.Items.Cast<System.Windows.Forms.ToolStripItem>().First(item => item.Text == text).PerformClick();
        }

        public void Dispose()
        {
            Editor.Dispose();
            File.Delete(FilePath);
        }

        public const string SamplePinMap = @"<?xml version=""1.0"" encoding=""utf-8""?>
<PinMap xmlns=""urn:example:pinmap"">
  <Instruments>
    <NIDCPowerInstrument name=""SMU1"" numberOfChannels=""4"">
      <ChannelGroup name=""CommonDCPowerChannelGroup"" channels=""0-3"" />
    </NIDCPowerInstrument>
    <NIDigitalPatternInstrument name=""Dig1"" numberOfChannels=""32"" group=""Digital"" />
    <NIRelayDriverModule name=""RD1"" numberOfControlLines=""64"" />
  </Instruments>
  <Pins>
    <DUTPin name=""VDD"" />
    <DUTPin name=""A0"" />
    <SystemPin name=""SYS"" />
  </Pins>
  <PinGroups>
    <PinGroup name=""G1"">
      <PinReference pin=""VDD"" />
    </PinGroup>
  </PinGroups>
  <Sites>
    <Site siteNumber=""0"" />
    <Site siteNumber=""1"" />
  </Sites>
  <Relays>
    <SiteRelay name=""K1"" />
    <SystemRelay name=""K2"" />
  </Relays>
  <RelayGroups>
    <RelayGroup name=""RG1"">
      <RelayReference relay=""K1"" />
    </RelayGroup>
  </RelayGroups>
  <RelayConfigurations>
    <RelayConfiguration name=""RC1"">
      <RelayPosition relay=""K1"" position=""Closed"" />
    </RelayConfiguration>
  </RelayConfigurations>
  <Connections>
    <Connection pin=""VDD"" siteNumber=""0"" instrument=""SMU1"" channel=""0"" />
    <Connection pin=""A0"" siteNumber=""0, 1"" instrument=""Dig1"" channel=""1"" />
    <RelayConnection relay=""K1"" siteNumber=""0"" relayDriverModule=""RD1"" controlLine=""0"" />
  </Connections>
</PinMap>
";
    }

    /// <summary>
    /// Answers the message boxes shown while it lives, in turn, with the given answers (No once they run out, which lets the editor close),
    /// as a user would; counts the questions.
    /// </summary>
    sealed class MessageBoxAnswers : IDisposable
    {
        private readonly System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer { Interval = 50 };

        public MessageBoxAnswers(params System.Windows.Forms.DialogResult[] answers)
        {
            mTimer.Tick += (sender, e) =>
            {
                foreach (System.Windows.Forms.Form box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList()
                    .Where(form => form.GetType().Name == "MessageBoxForm" && form.DialogResult == System.Windows.Forms.DialogResult.None))
                {
                    Asked++;
                    box.DialogResult = Asked <= answers.Length ? answers[Asked - 1] : System.Windows.Forms.DialogResult.No;
                }
            };
            mTimer.Start();
        }

        public int Asked { get; private set; }

        public void Dispose()
        {
            mTimer.Dispose();
        }
    }
}
