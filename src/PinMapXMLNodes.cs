/*
 * Holds the XML local names used in pin map files as shared constants and sorts a local name into
 * instruments, multiplexers, virtual devices or other recognized elements. Every check is an
 * exact, case-sensitive string comparison against these constants. The tree view uses them to
 * choose which sections to expand, which nodes to style and which instruments to show without
 * children.
 */
namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The fields are strings, so each == below compares contents, not references; a null localName
    /// matches nothing and every check returns false.
    /// </summary>
    internal static class PinMapXmlNodes
    {
        public static readonly string Root = "PinMap";

        public static readonly string NIDCPowerInstrument = "NIDCPowerInstrument";
        public static readonly string NIHSDIOInstrument = "NIHSDIOInstrument";
        public static readonly string NIRFSAInstrument = "NIRFSAInstrument";
        public static readonly string NIRFSGInstrument = "NIRFSGInstrument";
        public static readonly string NIVSTInstrument = "NIVSTInstrument";
        public static readonly string NIDmmInstrument = "NIDmmInstrument";
        public static readonly string NIScopeInstrument = "NIScopeInstrument";
        public static readonly string NIFGenInstrument = "NIFGenInstrument";
        public static readonly string NIDAQmxTask = "NIDAQmxTask";
        public static readonly string NIRelayDriverModule = "NIRelayDriverModule";
        public static readonly string InstrumentSuffix = "Instrument";

        public static readonly string NI5530RFPortModule = "NI5530RFPortModule";
        public static readonly string NIRFPMInstrument = "NIRFPMInstrument";
        public static readonly string NIModelBasedInstrument = "NIModelBasedInstrument";
        /// <summary>
        /// These generic child names, Resource and UserData, are not in IsRecognizedElement.
        /// </summary>
        public static readonly string NIModelBasedInstrumentResource = "Resource";
        public static readonly string NIModelBasedInstrumentResourceUserData = "UserData";
        public static readonly string NIDigitalPatternInstrument = "NIDigitalPatternInstrument";

        public static readonly string NISwitchExecutiveVirtualDevice = "NISwitchExecutiveVirtualDevice";
        public static readonly string Multiplexer = "Multiplexer";

        /// <summary>
        /// The generic Instrument element is what IsCustomInstrument accepts; names with the
        /// TELRAVIK prefix are covered by IsNiInstrument.
        /// </summary>
        public static readonly string Instrument = "Instrument"; 

        public static readonly string Task = "Task";

        public static readonly string Instruments = "Instruments";
        /// <summary>
        /// System.Xml reports #comment as the LocalName of XmlComment nodes, so comparing LocalName
        /// with this matches comments.
        /// </summary>
        public static readonly string Comment = "#comment";

        public static readonly string Channel = "Channel";

        public static readonly string ChannelGroup = "ChannelGroup";
        /// <summary>
        /// ChannelGroupSubNode has the same value as ChannelGroup, so the two cannot be told apart
        /// by name.
        /// </summary>
        public static readonly string ChannelGroupSubNode = "ChannelGroup";
        public static readonly string Site = "Site";
        public static readonly string Sites = "Sites";

        public static readonly string DUTPin = "DUTPin";
        public static readonly string SystemPin = "SystemPin";
        public static readonly string PinGroup = "PinGroup";
        public static readonly string PinGroups = "PinGroups";
        public static readonly string Pins = "Pins";
        public static readonly string PinReference = "PinReference";

        public static readonly string SiteRelay = "SiteRelay";
        public static readonly string SystemRelay = "SystemRelay";
        public static readonly string RelayGroup = "RelayGroup";
        public static readonly string RelayGroups = "RelayGroups";
        public static readonly string RelayConfiguration = "RelayConfiguration";
        public static readonly string RelayConfigurations = "RelayConfigurations";
        public static readonly string Relays = "Relays";
        public static readonly string RelayReference = "RelayReference";
        public static readonly string RelayPosition = "RelayPosition";

        public static readonly string Connection = "Connection";
        public static readonly string SystemConnection = "SystemConnection";
        public static readonly string MultiplexedConnection = "MultiplexedConnection";
        public static readonly string SwitchExecutiveConnection = "SwitchExecutiveConnection";
        public static readonly string RelayConnection = "RelayConnection";
        public static readonly string SystemRelayConnection = "SystemRelayConnection";
        public static readonly string Connections = "Connections";
        public static readonly string MultiplexedDUTPinRoute = "MultiplexedDUTPinRoute";

        /// <summary>
        /// The Alt+C conversion menu is not offered for nodes with this name.
        /// </summary>
        public static readonly string InsertHere = "InsertHere";

        /// <summary>
        /// Lists every element the editor knows. The tree view draws names outside this list in
        /// dark orange. Root, Task, Resource and UserData are missing from it, so an element named
        /// Task is unrecognized while NIDAQmxTask is recognized through IsInstrument.
        /// </summary>
        public static bool IsRecognizedElement(string localName)
        {
            return IsInstrument(localName) ||
                   IsSwitchExecutiveVirtualDevice(localName) ||
                   IsMultiplexer(localName) ||
                   localName == Instruments ||
                   localName == Comment ||
                   localName == Channel ||
                   localName == ChannelGroup ||
                   localName == Site ||
                   localName == Sites ||
                   localName == DUTPin ||
                   localName == SystemPin ||
                   localName == PinGroup ||
                   localName == PinGroups ||
                   localName == Pins ||
                   localName == PinReference ||
                   localName == SiteRelay ||
                   localName == SystemRelay ||
                   localName == RelayGroup ||
                   localName == RelayGroups ||
                   localName == RelayConfiguration ||
                   localName == RelayConfigurations ||
                   localName == Relays ||
                   localName == RelayReference ||
                   localName == RelayPosition ||
                   localName == Connection ||
                   localName == SystemConnection ||
                   localName == MultiplexedConnection ||
                   localName == SwitchExecutiveConnection ||
                   localName == RelayConnection ||
                   localName == SystemRelayConnection ||
                   localName == Connections ||
                   localName == MultiplexedDUTPinRoute ||
                   localName == InsertHere;
        }

        /// <summary>
        /// Two names count as multiplexers: NI5530RFPortModule and the generic Multiplexer.
        /// </summary>
        public static bool IsMultiplexer(string localName)
        {
            return localName == NI5530RFPortModule ||
                   localName == Multiplexer;
        }

        /// <summary>
        /// Exactly one name counts here; nothing else is treated as a virtual device.
        /// </summary>
        public static bool IsSwitchExecutiveVirtualDevice(string localName)
        {
            return localName == NISwitchExecutiveVirtualDevice;
        }

        /// <summary>
        /// A name counts as an instrument if it is one of the specific names in IsNiInstrument or
        /// the generic Instrument. NIDAQmxTask and NIRelayDriverModule count as instruments through
        /// that list even though their names do not end in Instrument.
        /// </summary>
        public static bool IsInstrument(string localName)
        {
            return IsNiInstrument(localName) || IsCustomInstrument(localName);
        }

        public static bool IsNiInstrument(string localName)
        {
            return localName == NIDCPowerInstrument ||
                   localName == NIHSDIOInstrument ||
                   localName == NIDigitalPatternInstrument ||
                   localName == NIRFSAInstrument ||
                   localName == NIRFSGInstrument ||
                   localName == NIVSTInstrument ||
                   localName == NIRFPMInstrument ||
                   localName == NIModelBasedInstrument ||
                   localName == NIDmmInstrument ||
                   localName == NIScopeInstrument ||
                   localName == NIFGenInstrument ||
                   localName == NIDAQmxTask ||
                   localName == NIRelayDriverModule;
        }

        /// <summary>
        /// Only the exact name Instrument counts; names that merely end in Instrument are not
        /// matched here.
        /// </summary>
        public static bool IsCustomInstrument(string localName)
        {
            return localName == Instrument;
        }
    }
}
