/*
 * Holds one pin map as an XmlDocument, along with the last XML text. After each SetXml or Update
 * it checks the map through PinMapXmlFileReader and rebuilds the name lists the editors offer.
 * SetXml parses the text and calls Update. Update turns the document back into text when there is
 * a document, runs the reader, copies its error and warning results, and reads the name lists
 * again. When no document exists, mXml is the raw text that the reader checks and that
 * GetXmlForEditing returns. The edit helpers convert legacy DC power instruments, give pasted
 * copies free names, and look up model user properties in the model library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NationalInstruments.PinMapFramework.InstrumentLibrary;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Holds the pin map document being edited, reads the name lists the editors offer from it,
    /// and checks it through PinMapXmlFileReader after each load and each edit.
    /// </summary>
    class PinMapEditingModel : IPinMapEditingModel
    {
        #region Fields

        private string mXml = string.Empty;

        #endregion

        #region Constructors

        public PinMapEditingModel(IModelBasedLibrariesProvider modelBasedLibrariesProvider, SwitchMode switchMode)
        {
            // The model library is taken once here and is passed to every reader that Update
            // creates.
            ModelLibrary = modelBasedLibrariesProvider.ModelLibrary;
            SwitchMode = switchMode;
        }

        #endregion

        #region Properties

        public XmlDocument Document { get; private set; }
        public SwitchMode SwitchMode { get; private set; }
        public ModelLibrary ModelLibrary { get; private set; }
        public Exception FileError { get; private set; }
        public Exception RuntimeError { get; private set; }
        public string WarningMessage { get; private set; }

        /// <summary>
        /// Maps an instrument name to the local name of its element. Only the direct element
        /// children of the first Instruments element are read, and for a duplicated name the first
        /// instrument wins.
        /// </summary>
        public IDictionary<string, string> InstrumentTypes { get; } = new Dictionary<string, string>();
        public IDictionary<string, string> InstrumentModels { get; } = new Dictionary<string, string>();
        /// <summary>
        /// Each list holds the name of every element with that local name anywhere in the document,
        /// in document order. Duplicates are kept, and a missing name gives an empty string.
        /// </summary>
        public IEnumerable<string> SiteRelays { get; private set; } = new string[0];
        public IEnumerable<string> SystemRelays { get; private set; } = new string[0];
        public IEnumerable<string> RelayGroups { get; private set; } = new string[0];
        /// <summary>
        /// Maps a relay group name to the names its RelayReference children point at.
        /// </summary>
        public IDictionary<string, HashSet<string>> RelayReferences { get; } = new Dictionary<string, HashSet<string>>();
        public IEnumerable<string> DUTPins { get; private set; } = new string[0];
        public IEnumerable<string> SystemPins { get; private set; } = new string[0];
        public IEnumerable<string> PinGroups { get; private set; } = new string[0];
        public IDictionary<string, HashSet<string>> PinReferences { get; } = new Dictionary<string, HashSet<string>>();
        public IEnumerable<string> RelayConfigurations { get; private set; } = new string[0];

        /// <summary>Gets whether an NIDCPowerInstrument has no ChannelGroup child, as the document was read last.</summary>
        public bool ContainsLegacyDCPowerInstruments { get; private set; }

        #endregion

        #region Document

        /// <summary>
        /// Makes the XML text the document. Text that is not a pin map leaves no document and the FileError saying why.
        /// </summary>
        public void SetXml(string xml)
        {
            mXml = xml;
            // Document is cleared first, so text that fails to parse or has the wrong root element
            // leaves no document.
            Document = null;
            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(xml);
                // A well-formed document with a different root element throws nothing, but
                // Document stays null.
                if (document.DocumentElement.LocalName == PinMapXmlNodes.Root)
                {
                    Document = document;
                }
            }
            catch (XmlException)
            {
                // FileError tells why: see Check.
            }
            // Update runs even when there is no document. The reader still checks the raw text,
            // and the name lists come out empty because Elements then yields nothing.
            Update();
        }

        /// <summary>Checks the document and reads its name lists again.</summary>
        public void Update()
        {
            if (Document != null)
            {
                // The document holds the current edits, so it is serialized again to give the
                // reader up-to-date text.
                mXml = GetXmlForEditing();
            }
            PinMapXmlFileReader reader = new PinMapXmlFileReader(ModelLibrary);
            reader.Read(mXml);
            FileError = reader.FileError;
            RuntimeError = reader.RuntimeError;
            WarningMessage = reader.WarningMessage;
            ReadNameLists();
        }

        /// <summary>Gets the indented XML text of the document, without the insertion placeholders.</summary>
        public string GetXmlForEditing()
        {
            if (Document == null)
            {
                return mXml;
            }
            // The removal works on a deep copy, so the insertion placeholders stay in the document
            // being edited.
            XmlDocument copy = (XmlDocument)Document.CloneNode(true);
            InsertHereNode.RemoveAll(copy);
            StringBuilder text = new StringBuilder();
            // An XML declaration is written only when the document already had one.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, IndentChars = "  ", OmitXmlDeclaration = copy.FirstChild is not XmlDeclaration };
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(text), settings))
            {
                copy.Save(writer);
            }
            // Writing through a StringWriter makes the declaration say utf-16, so the text is
            // changed to name utf-8 instead.
            return text.ToString().Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");
        }

        /// <summary>Gets the value of an attribute, or the empty string when the node does not have it.</summary>
        public static string GetAttributeValueOrEmptyString(XmlNode node, string attributeName)
        {
            // A null node, a node without attributes, or a missing attribute all give an empty
            // string.
            return node?.Attributes?[attributeName]?.Value ?? string.Empty;
        }

        private IEnumerable<XmlNode> Elements(string localName)
        {
            if (Document == null)
            {
                return new XmlNode[0];
            }
            // Matching on local-name() finds elements whatever namespace prefix they use, anywhere
            // in the document.
            return Document.SelectNodes("//*[local-name()='" + localName + "']").Cast<XmlNode>();
        }

        private IEnumerable<string> Names(string localName)
        {
            // ToList takes a snapshot, so later edits to the document do not change lists that
            // have already been read.
            return Elements(localName).Select(node => GetAttributeValueOrEmptyString(node, PinMapXmlAttributes.name)).ToList();
        }

        private void ReadNameLists()
        {
            InstrumentTypes.Clear();
            InstrumentModels.Clear();
            XmlNode instruments = Elements(PinMapXmlNodes.Instruments).FirstOrDefault();
            if (instruments != null)
            {
                foreach (XmlNode instrument in instruments.ChildNodes)
                {
                    string name = GetAttributeValueOrEmptyString(instrument, PinMapXmlAttributes.name);
                    // Comments, whitespace and other non-element children are skipped. For
                    // instruments with the same name, only the first is recorded.
                    if (instrument is XmlElement && !InstrumentTypes.ContainsKey(name))
                    {
                        InstrumentTypes[name] = instrument.LocalName;
                        if (instrument.LocalName == PinMapXmlNodes.NIModelBasedInstrument)
                        {
                            InstrumentModels[name] = GetAttributeValueOrEmptyString(instrument, PinMapXmlAttributes.instrumentModel);
                        }
                    }
                }
            }
            SiteRelays = Names(PinMapXmlNodes.SiteRelay);
            SystemRelays = Names(PinMapXmlNodes.SystemRelay);
            RelayGroups = Names(PinMapXmlNodes.RelayGroup);
            DUTPins = Names(PinMapXmlNodes.DUTPin);
            SystemPins = Names(PinMapXmlNodes.SystemPin);
            PinGroups = Names(PinMapXmlNodes.PinGroup);
            RelayConfigurations = Names(PinMapXmlNodes.RelayConfiguration);
            ReadReferences(RelayReferences, PinMapXmlNodes.RelayGroup, PinMapXmlNodes.RelayReference, PinMapXmlAttributes.relay);
            ReadReferences(PinReferences, PinMapXmlNodes.PinGroup, PinMapXmlNodes.PinReference, PinMapXmlAttributes.pin);
            // Computed once per read, so the property reflects the document as of the last Update.
            ContainsLegacyDCPowerInstruments = GetLegacyDCPowerInstruments().Any();
        }

        private void ReadReferences(IDictionary<string, HashSet<string>> references, string groupElement, string referenceElement, string referenceAttribute)
        {
            references.Clear();
            foreach (XmlNode group in Elements(groupElement))
            {
                string name = GetAttributeValueOrEmptyString(group, PinMapXmlAttributes.name);
                // When group names repeat, only the first group's references are kept.
                if (!references.ContainsKey(name))
                {
                    references[name] = new HashSet<string>(group.ChildNodes.Cast<XmlNode>()
                        .Where(child => child.LocalName == referenceElement)
                        .Select(child => GetAttributeValueOrEmptyString(child, referenceAttribute)));
                }
            }
        }

        #endregion

        #region Edits

        private IEnumerable<XmlNode> GetLegacyDCPowerInstruments()
        {
            // An instrument counts as legacy when it has no ChannelGroup as a direct child.
            return Elements(PinMapXmlNodes.NIDCPowerInstrument)
                .Where(instrument => !instrument.ChildNodes.Cast<XmlNode>().Any(child => child.LocalName == PinMapXmlNodes.ChannelGroupSubNode));
        }

        /// <summary>
        /// Gives every legacy DC power instrument but the named one the channel group of all its channels.
        /// </summary>
        public void UpdateAllButSelectedFromLegacyDCPowerToDCPowerWithChannelGroups(string instrumentName)
        {
            // The list is a snapshot, because appending a channel group removes an instrument from
            // the lazy legacy query while the loop is still running.
            foreach (XmlNode instrument in GetLegacyDCPowerInstruments().ToList())
            {
                if (GetAttributeValueOrEmptyString(instrument, PinMapXmlAttributes.name) != instrumentName)
                {
                    AppendChannelGroup(instrument, NodeEditorConstants.DefaultDCPowerChannelGroupName, null);
                }
            }
        }

        /// <summary>Adds a ChannelGroup whose channels are the range, or all the instrument's channels when the range is null.</summary>
        internal static void AppendChannelGroup(XmlNode instrument, string name, string groupRange)
        {
            if (groupRange == null)
            {
                // A numberOfChannels value that is missing or unreadable gives 0. Examples: "4"
                // gives "0-3", while "1", "0" or a missing value gives "0".
                int.TryParse(GetAttributeValueOrEmptyString(instrument, PinMapXmlAttributes.numberOfChannels), out int channelCount);
                groupRange = channelCount > 1 ? "0-" + (channelCount - 1) : "0";
            }
            XmlDocument document = instrument.OwnerDocument;
            // The new element is created in the root element's namespace, so it is found alongside
            // the document's other elements.
            XmlElement channelGroup = document.CreateElement(PinMapXmlNodes.ChannelGroupSubNode, document.DocumentElement.NamespaceURI);
            channelGroup.SetAttribute(PinMapXmlAttributes.name, name);
            channelGroup.SetAttribute(PinMapXmlAttributes.channels, groupRange);
            instrument.AppendChild(channelGroup);
        }

        /// <summary>
        /// Gets the copy of a node that a paste inserts: an instrument, multiplexer, virtual device, pin, pin group,
        /// relay, relay group or relay configuration gets a name that no other of its pool has.
        /// </summary>
        public XmlNode CloneWithFixes(XmlNode node)
        {
            XmlNode clone = node.CloneNode(true);
            string localName = clone.LocalName;
            // Instruments, multiplexers and virtual devices share one pool: every name under
            // Instruments. Pins with pin groups, and relays with relay groups, form two more
            // pools. Any other kind of node keeps its name.
            string[] pool = null;
            if (PinMapXmlNodes.IsInstrument(localName) || PinMapXmlNodes.IsMultiplexer(localName) || PinMapXmlNodes.IsSwitchExecutiveVirtualDevice(localName))
            {
                pool = InstrumentTypes.Keys.ToArray();
            }
            else if (localName == PinMapXmlNodes.DUTPin || localName == PinMapXmlNodes.SystemPin || localName == PinMapXmlNodes.PinGroup)
            {
                pool = DUTPins.Concat(SystemPins).Concat(PinGroups).ToArray();
            }
            else if (localName == PinMapXmlNodes.SiteRelay || localName == PinMapXmlNodes.SystemRelay || localName == PinMapXmlNodes.RelayGroup)
            {
                pool = SiteRelays.Concat(SystemRelays).Concat(RelayGroups).ToArray();
            }
            else if (localName == PinMapXmlNodes.RelayConfiguration)
            {
                pool = RelayConfigurations.ToArray();
            }
            string name = GetAttributeValueOrEmptyString(clone, PinMapXmlAttributes.name);
            // A name is changed only when the pool already uses it. Pasting a node that is already
            // in the document therefore always renames it.
            if (pool != null && pool.Contains(name))
            {
                // Trailing digits are trimmed before numbering starts. Example: "DUT3" with a pool
                // of "DUT1" and "DUT3" gives the base "DUT"; "DUT1" is taken, so the result is
                // "DUT2".
                clone.Attributes[PinMapXmlAttributes.name].Value = GetUniqueName(name.TrimEnd("0123456789".ToCharArray()), pool, true);
            }
            return clone;
        }

        /// <summary>Gets the base name followed by the first number that no name of the pool uses.</summary>
        internal static string GetUniqueName(string baseName, IEnumerable<string> pool, bool alwaysAppendNumber)
        {
            HashSet<string> names = new HashSet<string>(pool);
            // Example: with alwaysAppendNumber set to false, the base "Relay" with a pool of
            // "Relay" and "Relay1" skips this return and yields "Relay2". A base the pool does not
            // contain is returned unchanged.
            if (!alwaysAppendNumber && !names.Contains(baseName))
            {
                return baseName;
            }
            int number = 1;
            while (names.Contains(baseName + number))
            {
                number++;
            }
            return baseName + number;
        }

        /// <summary>Gets the user properties of a model, resource by resource.</summary>
        public PropertyItemList[] GetUserPropertiesForModelBasedInstrument(string instrumentName, string model)
        {
            try
            {
                return ModelLibrary.GetModelUserProperties(model);
            }
            catch (InstrumentLibraryException)
            {
                return new PropertyItemList[0];
            }
        }

        #endregion
    }
}
