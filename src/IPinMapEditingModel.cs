using System;
using System.Collections.Generic;
using System.Xml;
using NationalInstruments.PinMapFramework.InstrumentLibrary;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The pin map document being edited, the name lists the editors offer, and its errors.
    /// </summary>
    interface IPinMapEditingModel
    {
        /// <summary>Gets the document; null while the XML text is not a pin map.</summary>
        XmlDocument Document { get; }

        /// <summary>Gets the topology mode of the editor.</summary>
        SwitchMode SwitchMode { get; }

        /// <summary>Gets the instrument model library.</summary>
        ModelLibrary ModelLibrary { get; }

        /// <summary>Gets the error that keeps the text from being a pin map, or null.</summary>
        Exception FileError { get; }

        /// <summary>Gets the first thing a program loading the pin map could not resolve, or null.</summary>
        Exception RuntimeError { get; }

        /// <summary>Gets the warnings about the pin map, or null.</summary>
        string WarningMessage { get; }

        /// <summary>Makes the XML text the document and checks it.</summary>
        void SetXml(string xml);

        /// <summary>Checks the document and reads its name lists again after an edit.</summary>
        void Update();

        /// <summary>Gets the indented XML text of the document.</summary>
        string GetXmlForEditing();

        /// <summary>Gets the copy of a node that a paste would insert.</summary>
        XmlNode CloneWithFixes(XmlNode node);

        /// <summary>Gets the element name of each instrument, multiplexer and virtual device by its name.</summary>
        IDictionary<string, string> InstrumentTypes { get; }

        /// <summary>Gets the model of each model-based instrument by its name.</summary>
        IDictionary<string, string> InstrumentModels { get; }

        IEnumerable<string> SiteRelays { get; }
        IEnumerable<string> SystemRelays { get; }
        IEnumerable<string> RelayGroups { get; }

        /// <summary>Gets the relays each relay group refers to, by relay group name.</summary>
        IDictionary<string, HashSet<string>> RelayReferences { get; }

        IEnumerable<string> DUTPins { get; }
        IEnumerable<string> SystemPins { get; }
        IEnumerable<string> PinGroups { get; }

        /// <summary>Gets the pins each pin group refers to, by pin group name.</summary>
        IDictionary<string, HashSet<string>> PinReferences { get; }

        IEnumerable<string> RelayConfigurations { get; }

        /// <summary>Gets whether an NIDCPowerInstrument has no channel group.</summary>
        bool ContainsLegacyDCPowerInstruments { get; }

        /// <summary>Gives every legacy DC power instrument but the named one its channel group.</summary>
        void UpdateAllButSelectedFromLegacyDCPowerToDCPowerWithChannelGroups(string instrumentName);

        /// <summary>Gets the user properties of a model, resource by resource.</summary>
        PropertyItemList[] GetUserPropertiesForModelBasedInstrument(string instrumentName, string model);
    }
}
