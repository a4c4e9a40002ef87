using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using NationalInstruments.PinMapFramework.InstrumentLibrary;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Reads the XML text of a pin map and finds what is wrong with it: text that is not a pin map
    /// (<see cref="FileError"/>), the first thing a program loading the pin map could not resolve
    /// (<see cref="RuntimeError"/>) and the elements the editor does not know (<see cref="WarningMessage"/>).
    /// </summary>
    /// <remarks>
    /// Elements are told apart by their local name wherever they sit, and names are compared exactly
    /// (case-sensitive). Line numbers are 1-based lines of the text given to <see cref="Read"/>.
    /// </remarks>
    internal class PinMapXmlFileReader
    {
        #region Fields

        readonly ModelLibrary mModelLibrary;

        /// <summary>
        /// Instruments, multiplexers and switch executive virtual devices by name (the first element with each name).
        /// </summary>
        readonly Dictionary<string, XElement> mInstruments = new Dictionary<string, XElement>();

        /// <summary>
        /// DUT pins, system pins and pin groups by name.
        /// </summary>
        readonly Dictionary<string, XElement> mPins = new Dictionary<string, XElement>();

        /// <summary>
        /// Site relays, system relays and relay groups by name.
        /// </summary>
        readonly Dictionary<string, XElement> mRelays = new Dictionary<string, XElement>();

        /// <summary>
        /// Relay configurations by name.
        /// </summary>
        readonly Dictionary<string, XElement> mRelayConfigurations = new Dictionary<string, XElement>();

        /// <summary>
        /// Site elements by site number.
        /// </summary>
        readonly Dictionary<string, XElement> mSites = new Dictionary<string, XElement>();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of the <see cref="PinMapXmlFileReader"/> class.
        /// </summary>
        /// <param name="modelLibrary">The models of model-based instruments, used to check their resource
        /// property values; null to skip that check.</param>
        internal PinMapXmlFileReader(ModelLibrary modelLibrary)
        {
            mModelLibrary = modelLibrary;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the error that keeps the text from being a pin map (not well-formed XML, or a root element
        /// other than PinMap), or null after <see cref="Read"/> when the text is a pin map.
        /// </summary>
        public PinMapException FileError { get; private set; }

        /// <summary>
        /// Gets the first thing, in document order, that a program loading the pin map could not resolve:
        /// a name used twice or a reference to a name the file does not define, as a <see cref="PinMapException"/>;
        /// else the model-based instrument property values that do not fit their model, as a
        /// <see cref="PinMapModelBasedInstrumentPropertyValidationException"/>; else null.
        /// Always null when there is a <see cref="FileError"/>.
        /// </summary>
        public Exception RuntimeError { get; private set; }

        /// <summary>
        /// Gets one line per element the editor does not recognize, with its line number, or null when
        /// there is none. Always null when there is a <see cref="FileError"/>.
        /// </summary>
        public string WarningMessage { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Removes the white space around the site numbers of a siteNumber attribute that lists several
        /// sites: "0, 1 ,2" gives "0,1,2".
        /// </summary>
        /// <param name="siteNumbers">The value of a siteNumber attribute.</param>
        /// <returns>The site numbers separated by commas alone.</returns>
        internal static string StripWhiteSpaceFromConcatenatedSiteNumberString(string siteNumbers)
        {
            if (siteNumbers == null)
            {
                return null;
            }
            return string.Join(",", siteNumbers.Split(',').Select(siteNumber => siteNumber.Trim()));
        }

        /// <summary>
        /// Reads the XML text of a pin map and sets <see cref="FileError"/>, <see cref="RuntimeError"/>
        /// and <see cref="WarningMessage"/>.
        /// </summary>
        /// <param name="xmlText">The XML text of the pin map.</param>
        internal void Read(string xmlText)
        {
            FileError = null;
            RuntimeError = null;
            WarningMessage = null;
            mInstruments.Clear();
            mPins.Clear();
            mRelays.Clear();
            mRelayConfigurations.Clear();
            mSites.Clear();

            XDocument document;
            try
            {
                document = XDocument.Parse(xmlText, LoadOptions.SetLineInfo);
            }
            catch (XmlException exception)
            {
                FileError = new PinMapException(exception.Message, exception.LineNumber > 0 ? exception.LineNumber : -1);
                return;
            }

            XElement root = document.Root;
            if (root.Name.LocalName != PinMapXmlNodes.Root)
            {
                FileError = new PinMapException("The root element is '" + root.Name.LocalName + "', but the root element of a pin map must be '" +
                    PinMapXmlNodes.Root + "'.", GetLineNumber(root));
                return;
            }

            List<XElement> elements = root.Descendants().ToList();

            WarningMessage = GetWarningMessage(elements);

            foreach (XElement element in elements)
            {
                CollectDefinition(element);
            }

            foreach (XElement element in elements)
            {
                RuntimeError = CheckDuplicateName(element) ?? CheckReferences(element);
                if (RuntimeError != null)
                {
                    return;
                }
            }

            RuntimeError = CheckModelBasedInstrumentProperties(elements);
        }

        #endregion

        #region Unrecognized elements

        private static string GetWarningMessage(IEnumerable<XElement> elements)
        {
            List<string> lines = new List<string>();
            foreach (XElement element in elements)
            {
                string localName = element.Name.LocalName;
                if (!PinMapXmlNodes.IsRecognizedElement(localName) && !IsModelBasedInstrumentResourceOrUserData(element))
                {
                    lines.Add("Unrecognized element '" + localName + "' at line " + GetLineNumber(element) + ".");
                }
            }
            return lines.Count == 0 ? null : string.Join(Environment.NewLine, lines);
        }

        private static bool IsModelBasedInstrumentResourceOrUserData(XElement element)
        {
            XElement resource = element;
            if (element.Name.LocalName == PinMapXmlNodes.NIModelBasedInstrumentResourceUserData)
            {
                resource = element.Parent;
            }
            else if (element.Name.LocalName != PinMapXmlNodes.NIModelBasedInstrumentResource)
            {
                return false;
            }
            return resource.Name.LocalName == PinMapXmlNodes.NIModelBasedInstrumentResource &&
                   resource.Parent != null &&
                   resource.Parent.Name.LocalName == PinMapXmlNodes.NIModelBasedInstrument;
        }

        #endregion

        #region Names defined twice

        /// <summary>
        /// Gets the names an element defines, with the description used in messages, or null when the
        /// element defines no name.
        /// </summary>
        private Dictionary<string, XElement> GetDefinitionPool(XElement element, out string attributeName, out string poolDescription)
        {
            string localName = element.Name.LocalName;
            attributeName = PinMapXmlAttributes.name;
            if (PinMapXmlNodes.IsInstrument(localName) || PinMapXmlNodes.IsMultiplexer(localName) || PinMapXmlNodes.IsSwitchExecutiveVirtualDevice(localName))
            {
                poolDescription = "instruments, multiplexers and switch executive virtual devices must have unique names";
                return mInstruments;
            }
            if (localName == PinMapXmlNodes.DUTPin || localName == PinMapXmlNodes.SystemPin || localName == PinMapXmlNodes.PinGroup)
            {
                poolDescription = "pins and pin groups must have unique names";
                return mPins;
            }
            if (localName == PinMapXmlNodes.SiteRelay || localName == PinMapXmlNodes.SystemRelay || localName == PinMapXmlNodes.RelayGroup)
            {
                poolDescription = "relays and relay groups must have unique names";
                return mRelays;
            }
            if (localName == PinMapXmlNodes.RelayConfiguration)
            {
                poolDescription = "relay configurations must have unique names";
                return mRelayConfigurations;
            }
            if (localName == PinMapXmlNodes.Site)
            {
                attributeName = PinMapXmlAttributes.siteNumber;
                poolDescription = "sites must have unique site numbers";
                return mSites;
            }
            poolDescription = null;
            return null;
        }

        private void CollectDefinition(XElement element)
        {
            Dictionary<string, XElement> pool = GetDefinitionPool(element, out string attributeName, out _);
            if (pool != null)
            {
                string name = GetDefinedName(element, attributeName);
                if (!pool.ContainsKey(name))
                {
                    pool.Add(name, element);
                }
            }
        }

        private PinMapException CheckDuplicateName(XElement element)
        {
            Dictionary<string, XElement> pool = GetDefinitionPool(element, out string attributeName, out string poolDescription);
            if (pool == null)
            {
                return null;
            }

            XElement first = pool[GetDefinedName(element, attributeName)];
            if (first == element)
            {
                return null;
            }

            return new PinMapException("The " + attributeName + " '" + GetDefinedName(element, attributeName) + "' of the " + element.Name.LocalName +
                " element at line " + GetLineNumber(element) + " is already used by the " + first.Name.LocalName + " element at line " +
                GetLineNumber(first) + "; " + poolDescription + ".", GetLineNumber(element));
        }

        private static string GetDefinedName(XElement element, string attributeName)
        {
            string name = GetAttributeValue(element, attributeName);
            return attributeName == PinMapXmlAttributes.siteNumber ? name.Trim() : name;
        }

        #endregion

        #region Names referred to

        private PinMapException CheckReferences(XElement element)
        {
            string localName = element.Name.LocalName;

            if (localName == PinMapXmlNodes.Connection)
            {
                return CheckReference(element, PinMapXmlAttributes.pin, mPins, IsDUTPin, "a DUTPin")
                    ?? CheckSiteNumbers(element)
                    ?? CheckReference(element, PinMapXmlAttributes.instrument, mInstruments, PinMapXmlNodes.IsInstrument, "an instrument");
            }
            if (localName == PinMapXmlNodes.SystemConnection)
            {
                return CheckReference(element, PinMapXmlAttributes.pin, mPins, IsSystemPin, "a SystemPin")
                    ?? CheckReference(element, PinMapXmlAttributes.instrument, mInstruments, PinMapXmlNodes.IsInstrument, "an instrument");
            }
            if (localName == PinMapXmlNodes.MultiplexedConnection)
            {
                return CheckReference(element, PinMapXmlAttributes.instrument, mInstruments, PinMapXmlNodes.IsInstrument, "an instrument");
            }
            if (localName == PinMapXmlNodes.MultiplexedDUTPinRoute)
            {
                return CheckReference(element, PinMapXmlAttributes.pin, mPins, IsDUTPin, "a DUTPin")
                    ?? CheckSiteNumbers(element)
                    ?? CheckReference(element, PinMapXmlAttributes.multiplexer, mInstruments, PinMapXmlNodes.IsMultiplexer, "a Multiplexer or NI5530RFPortModule");
            }
            if (localName == PinMapXmlNodes.SwitchExecutiveConnection)
            {
                return CheckReference(element, PinMapXmlAttributes.pin, mPins, IsDUTPin, "a DUTPin")
                    ?? CheckSiteNumbers(element)
                    ?? CheckReference(element, PinMapXmlAttributes.instrument, mInstruments, PinMapXmlNodes.IsInstrument, "an instrument")
                    ?? CheckReference(element, PinMapXmlAttributes.switchExecutiveVirtualDevice, mInstruments, PinMapXmlNodes.IsSwitchExecutiveVirtualDevice, "an NISwitchExecutiveVirtualDevice");
            }
            if (localName == PinMapXmlNodes.RelayConnection)
            {
                return CheckReference(element, PinMapXmlAttributes.relay, mRelays, IsSiteRelay, "a SiteRelay")
                    ?? CheckSiteNumbers(element)
                    ?? CheckReference(element, PinMapXmlAttributes.relayDriverModule, mInstruments, IsRelayDriverModule, "an NIRelayDriverModule");
            }
            if (localName == PinMapXmlNodes.SystemRelayConnection)
            {
                return CheckReference(element, PinMapXmlAttributes.relay, mRelays, IsSystemRelay, "a SystemRelay")
                    ?? CheckReference(element, PinMapXmlAttributes.relayDriverModule, mInstruments, IsRelayDriverModule, "an NIRelayDriverModule");
            }
            if (localName == PinMapXmlNodes.PinReference)
            {
                return CheckReference(element, PinMapXmlAttributes.pin, mPins, IsPinOrPinGroup, "a DUTPin, SystemPin or PinGroup");
            }
            if (localName == PinMapXmlNodes.RelayReference || localName == PinMapXmlNodes.RelayPosition)
            {
                return CheckReference(element, PinMapXmlAttributes.relay, mRelays, IsRelayOrRelayGroup, "a SiteRelay, SystemRelay or RelayGroup");
            }
            return null;
        }

        /// <summary>
        /// Checks that an attribute of an element names an element of the expected kind.
        /// </summary>
        /// <param name="element">The element that refers to a name.</param>
        /// <param name="attributeName">The attribute holding the name.</param>
        /// <param name="pool">The names the file defines, among which the name must be.</param>
        /// <param name="isExpectedKind">Whether the local name of the element defining the name is of the expected kind.</param>
        /// <param name="expectedKind">The expected kind, as written in messages, e.g. "a DUTPin".</param>
        /// <returns>The error, or null when the name is resolved.</returns>
        private static PinMapException CheckReference(XElement element, string attributeName, Dictionary<string, XElement> pool,
            Func<string, bool> isExpectedKind, string expectedKind)
        {
            string name = GetAttributeValue(element, attributeName);
            string start = "The " + attributeName + " attribute of the " + element.Name.LocalName + " element at line " + GetLineNumber(element);

            if (name.Length == 0)
            {
                return new PinMapException(start + " is missing or empty; it must name " + expectedKind + ".", GetLineNumber(element));
            }
            if (!pool.TryGetValue(name, out XElement definition))
            {
                return new PinMapException(start + " names '" + name + "', which the file does not define; it must name " + expectedKind + ".", GetLineNumber(element));
            }
            if (!isExpectedKind(definition.Name.LocalName))
            {
                return new PinMapException(start + " names '" + name + "', which is the " + definition.Name.LocalName + " element at line " +
                    GetLineNumber(definition) + "; it must name " + expectedKind + ".", GetLineNumber(element));
            }
            return null;
        }

        /// <summary>
        /// Checks that each site number of the siteNumber attribute of an element, which may list several
        /// separated by commas, is the site number of a Site element.
        /// </summary>
        private PinMapException CheckSiteNumbers(XElement element)
        {
            string siteNumbers = GetAttributeValue(element, PinMapXmlAttributes.siteNumber);
            string start = "The " + PinMapXmlAttributes.siteNumber + " attribute of the " + element.Name.LocalName + " element at line " + GetLineNumber(element);

            if (siteNumbers.Trim().Length == 0)
            {
                return new PinMapException(start + " is missing or empty; it must list the siteNumber of one or more Site elements.", GetLineNumber(element));
            }
            foreach (string siteNumber in siteNumbers.Split(',').Select(number => number.Trim()))
            {
                if (siteNumber.Length == 0)
                {
                    return new PinMapException(start + " ('" + siteNumbers + "') has an empty site number in its list.", GetLineNumber(element));
                }
                if (!mSites.ContainsKey(siteNumber))
                {
                    return new PinMapException(start + " names the site '" + siteNumber + "', which the file does not define; each of its site numbers must be the siteNumber of a Site element.",
                        GetLineNumber(element));
                }
            }
            return null;
        }

        private static bool IsDUTPin(string localName)
        {
            return localName == PinMapXmlNodes.DUTPin;
        }

        private static bool IsSystemPin(string localName)
        {
            return localName == PinMapXmlNodes.SystemPin;
        }

        private static bool IsPinOrPinGroup(string localName)
        {
            return localName == PinMapXmlNodes.DUTPin || localName == PinMapXmlNodes.SystemPin || localName == PinMapXmlNodes.PinGroup;
        }

        private static bool IsSiteRelay(string localName)
        {
            return localName == PinMapXmlNodes.SiteRelay;
        }

        private static bool IsSystemRelay(string localName)
        {
            return localName == PinMapXmlNodes.SystemRelay;
        }

        private static bool IsRelayOrRelayGroup(string localName)
        {
            return localName == PinMapXmlNodes.SiteRelay || localName == PinMapXmlNodes.SystemRelay || localName == PinMapXmlNodes.RelayGroup;
        }

        private static bool IsRelayDriverModule(string localName)
        {
            return localName == PinMapXmlNodes.NIRelayDriverModule;
        }

        #endregion

        #region Model-based instrument properties

        /// <summary>
        /// Checks each UserData value of each model-based instrument against the property of its model.
        /// Instruments whose model the library does not have, resources and properties the model does not
        /// define, and string and file properties are not checked.
        /// </summary>
        /// <returns>The values that do not fit, or null when all fit or there is no model library.</returns>
        private PinMapModelBasedInstrumentPropertyValidationException CheckModelBasedInstrumentProperties(IEnumerable<XElement> elements)
        {
            if (mModelLibrary == null)
            {
                return null;
            }

            List<PinMapModelBasedInstrumentPropertyValidationError> errors = new List<PinMapModelBasedInstrumentPropertyValidationError>();
            int firstLineNumber = -1;

            foreach (XElement instrument in elements.Where(element => element.Name.LocalName == PinMapXmlNodes.NIModelBasedInstrument))
            {
                string instrumentName = GetAttributeValue(instrument, PinMapXmlAttributes.name);
                PropertyItemList[] modelResources;
                try
                {
                    modelResources = mModelLibrary.GetModelUserProperties(GetAttributeValue(instrument, PinMapXmlAttributes.instrumentModel));
                }
                catch (InstrumentLibraryException)
                {
                    continue;
                }

                foreach (XElement resource in instrument.Elements().Where(element => element.Name.LocalName == PinMapXmlNodes.NIModelBasedInstrumentResource))
                {
                    string resourceName = GetAttributeValue(resource, PinMapXmlAttributes.resourceOwner);
                    PropertyItemList modelResource = modelResources.FirstOrDefault(list => list.Name == resourceName);
                    if (modelResource == null)
                    {
                        continue;
                    }

                    foreach (XElement userData in resource.Elements().Where(element => element.Name.LocalName == PinMapXmlNodes.NIModelBasedInstrumentResourceUserData))
                    {
                        string propertyName = GetAttributeValue(userData, PinMapXmlAttributes.propertyName);
                        IPropertyItem property = modelResource.Properties.FirstOrDefault(item => item.Name == propertyName);
                        string errorMessage = property == null ? null : GetValueError(property, GetAttributeValue(userData, PinMapXmlAttributes.propertyValue));
                        if (errorMessage != null)
                        {
                            errors.Add(new PinMapModelBasedInstrumentPropertyValidationError(instrumentName, resourceName, propertyName, errorMessage));
                            if (firstLineNumber < 0)
                            {
                                firstLineNumber = GetLineNumber(userData);
                            }
                        }
                    }
                }
            }

            return errors.Count == 0 ? null : new PinMapModelBasedInstrumentPropertyValidationException(errors, firstLineNumber);
        }

        /// <summary>
        /// Gets why a value does not fit a model property, or null when it fits.
        /// </summary>
        private static string GetValueError(IPropertyItem property, string value)
        {
            if (property is IIntProperty)
            {
                return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _) ? null :
                    "'" + value + "' is not an integer.";
            }
            if (property is IRealProperty)
            {
                return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? null :
                    "'" + value + "' is not a number.";
            }
            if (property is IBoolProperty boolProperty)
            {
                string[] choices = boolProperty.BoolValueElements?.Select(element => element.StringValue).ToArray() ?? new string[0];
                return choices.Contains(value) || bool.TryParse(value, out _) ? null :
                    "'" + value + "' is not one of the values " + string.Join(", ", choices.Length == 0 ? new[] { "true", "false" } : choices) + ".";
            }
            if (property is IEnumProperty enumProperty)
            {
                string[] choices = enumProperty.EnumValueElements?.Select(element => element.StringValue).ToArray() ?? new string[0];
                return choices.Length == 0 || choices.Contains(value) ? null :
                    "'" + value + "' is not one of the values " + string.Join(", ", choices) + ".";
            }
            return null;
        }

        #endregion

        #region Helpers

        private static string GetAttributeValue(XElement element, string attributeName)
        {
            XAttribute attribute = element.Attribute(attributeName);
            return attribute == null ? string.Empty : attribute.Value;
        }

        private static int GetLineNumber(XObject xmlObject)
        {
            IXmlLineInfo lineInfo = xmlObject;
            return lineInfo.HasLineInfo() ? lineInfo.LineNumber : -1;
        }

        #endregion
    }
}
