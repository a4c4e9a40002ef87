/*
 * Supplies every English text of the editor as a static property, grouped by where the editor
 * shows it: the window and its buttons, file dialogs and prompts, insert-here placeholders,
 * element and instrument kinds, default names, labels for incomplete elements, the relay and pin
 * group editors, model-based resources, field labels and the connections grid. Each getter returns
 * the same literal on every read, with no resource lookup or culture check, so changing a text
 * means changing its literal here. A few texts are format strings with a {0} slot, and a few are
 * plain prefixes that other text is appended to.
 */
namespace NationalInstruments.PinMapFramework.Properties
{
    /// <summary>
    /// The English texts of the editor: window, menus, tool tips, prompts, tree labels and default names.
    /// Each text is a static property; TextLocalizer also finds a text by the name of its property.
    /// </summary>
    internal static class LocalizedStrings
    {
        #region Window, buttons and tool tips

        /// <summary>
        /// Each of these window and button texts is a complete label, with no format slot and no
        /// trailing punctuation or space added.
        /// </summary>
        internal static string PinMapEditor => "Pin Map Editor";
        internal static string PinMapFileLabel => "Pin map file:";
        internal static string PinMapTab => "Pin Map";
        internal static string XMLTab => "XML";
        internal static string Help => "Help";
        internal static string Cancel => "Cancel";
        internal static string OK => "OK";
        internal static string Undo => "Undo";
        internal static string Redo => "Redo";
        internal static string Open => "Open";
        internal static string Save => "Save";
        internal static string SaveAs => "Save As...";
        internal static string New => "New";
        /// <summary>
        /// GotoError and GotoWarning are separate tool tips; GotoWarning speaks of the run-time
        /// error, matching the RuntimeError label below rather than the word warning in its own
        /// name.
        /// </summary>
        internal static string GotoError => "Go to the line of the error";
        internal static string GotoWarning => "Go to the line of the run-time error";
        internal static string Insert => "Insert";

        #endregion

        #region File dialogs, prompts and errors

        /// <summary>
        /// The three dialog titles differ for opening a file, saving a new file and saving an
        /// existing file under another name.
        /// </summary>
        internal static string SelectPinMapFile => "Select Pin Map File";
        internal static string SaveNewPinMapFile => "Save New Pin Map File";
        internal static string SavePinMapFile => "Save Pin Map File As";
        /// <summary>
        /// A WinForms file dialog filter is a list of description and pattern pairs joined by bars,
        /// so this one has two entries, the pin map files first and then all files.
        /// </summary>
        internal static string PinMapOpenFileFilter => "Pin Map Files (*.pinmap)|*.pinmap|All Files (*.*)|*.*";
        /// <summary>
        /// It holds the same text as the open filter but is its own property, so the filters of the
        /// open and save dialogs can be changed apart.
        /// </summary>
        internal static string PinMapSaveFileFilter => "Pin Map Files (*.pinmap)|*.pinmap|All Files (*.*)|*.*";
        internal static string Untitled => "Untitled";
        /// <summary>
        /// A format string with one slot, for example string.Format(SaveChangesPrompt, "Untitled")
        /// gives "Do you want to save the changes to Untitled?".
        /// </summary>
        internal static string SaveChangesPrompt => "Do you want to save the changes to {0}?";
        /// <summary>
        /// These three prompts carry no format slot, so none of them names the file.
        /// </summary>
        internal static string SaveChangesReadOnlyPrompt => "The file is read-only. Do you want to save it under another name?";
        internal static string CannotSaveReadOnly => "The file is read-only and cannot be saved.";
        internal static string DiscardChanges => "The pin map has unsaved changes. Do you want to discard them?";
        /// <summary>
        /// The trailing colon and space let the error text follow directly, so FileErrorLabel +
        /// "bad root" reads "Error in the file: bad root".
        /// </summary>
        internal static string FileErrorLabel => "Error in the file: ";
        /// <summary>
        /// Unlike FileErrorLabel this ends with a colon and no space, so it reads as a label on its
        /// own and does not run into text appended after it.
        /// </summary>
        internal static string RuntimeError => "Run-time error:";

        #endregion

        #region Insert here placeholders

        /// <summary>
        /// Each placeholder text names the kind of children its parent accepts; the first one
        /// offers two kinds, channels or channel groups.
        /// </summary>
        internal static string AddChannelOrChannelGroupHere => "Add channels or channel groups here";
        internal static string AddChannelsHere => "Add channels here";
        internal static string AddConnectionsHere => "Add connections here";
        internal static string AddInstrumentsHere => "Add instruments here";
        internal static string AddMultiplexedDUTPinRouteHere => "Add multiplexed DUT pin routes here";
        internal static string AddPinGroupsHere => "Add pin groups here";
        internal static string AddPinReferencesHere => "Add pin references here";
        internal static string AddPinsHere => "Add pins here";
        internal static string AddRelayConfigurationsHere => "Add relay configurations here";
        internal static string AddRelayGroupsHere => "Add relay groups here";
        internal static string AddRelayPositionsHere => "Add relay positions here";
        internal static string AddRelayReferencesHere => "Add relay references here";
        internal static string AddRelaysHere => "Add relays here";
        internal static string AddSitesHere => "Add sites here";

        #endregion

        #region Element kinds (menu items and tree labels)

        /// <summary>
        /// These names of element kinds contain spaces, so they can be shown as labels but cannot
        /// serve as default name bases.
        /// </summary>
        internal static string DUTPin => "DUT Pin";
        internal static string SystemPin => "System Pin";
        internal static string PinGroup => "Pin Group";
        internal static string PinReference => "Pin Reference";
        internal static string Site => "Site";
        internal static string SiteRelay => "Site Relay";
        internal static string SystemRelay => "System Relay";
        internal static string RelayGroup => "Relay Group";
        internal static string RelayReference => "Relay Reference";
        internal static string RelayConfiguration => "Relay Configuration";
        internal static string RelayPosition => "Relay Position";
        internal static string Channel => "Channel";
        internal static string ChannelGroup => "Channel Group";
        internal static string Connection => "Connection";
        /// <summary>
        /// The connection kinds are named apart by scope and route, system, multiplexed, Switch
        /// Executive and relay, so each gets its own label.
        /// </summary>
        internal static string SystemConnection => "System Connection";
        internal static string MultiplexedConnection => "Multiplexed Connection";
        internal static string MultiplexedDUTPinRoute => "Multiplexed DUT Pin Route";
        internal static string SwitchExecutiveConnection => "Switch Executive Connection";
        internal static string RelayConnection => "Relay Connection";
        internal static string SystemRelayConnection => "System Relay Connection";

        #endregion

        #region Instrument kinds (tree labels; those without spaces are also default name bases)

        /// <summary>
        /// The texts without spaces in this group, such as CustomInstrument and Multiplexer, can
        /// also be the base of a default name.
        /// </summary>
        internal static string CustomInstrument => "CustomInstrument";
        internal static string ModelBasedInstrument => "ModelBasedInstrument";
        internal static string Multiplexer => "Multiplexer";
        /// <summary>
        /// The property name keeps its NI5530 prefix while the text is only "RFPortModule"; code
        /// finds the text by the property name, not by the text.
        /// </summary>
        internal static string NI5530RFPortModule => "RFPortModule";
        internal static string NIDAQmx => "DAQmx";
        internal static string NIDCPower => "DCPower";
        /// <summary>
        /// Digital Pattern and Relay Driver each come in two texts: one with a space for labels and
        /// one with the InstrumentName suffix and no space, which can serve as a name base.
        /// </summary>
        internal static string NIDigitalPattern => "Digital Pattern";
        internal static string NIDigitalPatternInstrumentName => "DigitalPattern";
        internal static string NIDmm => "DMM";
        internal static string NIFGen => "FGen";
        internal static string NIHSDIO => "HSDIO";
        internal static string NIRelayDriver => "Relay Driver";
        internal static string NIRelayDriverInstrumentName => "RelayDriver";
        internal static string NIRFPM => "RFPM";
        internal static string NIRFSA => "RFSA";
        internal static string NIRFSG => "RFSG";
        internal static string NIScope => "Scope";
        internal static string NIVST => "VST";
        internal static string SwitchExecutive => "Switch Executive";
        /// <summary>
        /// Both Switch Executive texts contain spaces, so neither can be a default name base; they
        /// are labels only.
        /// </summary>
        internal static string SwitchExecutiveVirtualDevice => "Switch Executive Virtual Device";

        #endregion

        #region Default names (a number is appended)

        /// <summary>
        /// Every base here has no spaces and no trailing digit, so a number appended to it stays
        /// readable, for example "DUTPin" becomes "DUTPin1".
        /// </summary>
        internal static string DUTPinDefaultName => "DUTPin";
        internal static string SystemPinDefaultName => "SystemPin";
        internal static string PinGroupDefaultName => "PinGroup";
        internal static string SiteRelayDefaultName => "SiteRelay";
        internal static string SystemRelayDefaultName => "SystemRelay";
        internal static string RelayGroupDefaultName => "RelayGroup";
        internal static string RelayConfigurationDefaultName => "RelayConfiguration";

        #endregion

        #region Tree labels of incomplete elements

        /// <summary>
        /// These labels stand in the tree where a comment is empty or a required name, id, pin or
        /// relay is not set; they are never written into the document.
        /// </summary>
        internal static string EmptyComment => "(empty comment)";
        internal static string MissingId => "(missing id)";
        internal static string UnnamedPinGroup => "(unnamed pin group)";
        internal static string UnnamedRelayGroup => "(unnamed relay group)";
        internal static string UnnamedRelayConfiguration => "(unnamed relay configuration)";
        internal static string UnspecifiedPinName => "(unspecified pin)";
        internal static string UnspecifiedRelayName => "(unspecified relay)";

        #endregion

        #region Relay group editor

        /// <summary>
        /// These headings title the three lists of the relay group editor, one list for each kind
        /// of relay that a group can refer to.
        /// </summary>
        internal static string SiteRelays => "Site Relays";
        internal static string SystemRelays => "System Relays";
        internal static string RelayGroups => "Relay Groups";
        /// <summary>
        /// All three select-all texts are the same, but each list has its own property, so any one
        /// of them can be reworded alone.
        /// </summary>
        internal static string SelectAllSiteRelays => "Select all";
        internal static string SelectAllSystemRelays => "Select all";
        internal static string SelectAllRelayGroups => "Select all";

        #endregion

        #region Model-based instrument resources

        /// <summary>
        /// These label the two columns of the model-based resource grid, the property name and its
        /// value.
        /// </summary>
        internal static string ModelBasedInstrumentPropertyName => "Property";
        internal static string ModelBasedInstrumentPropertyValue => "Value";
        /// <summary>
        /// This button text belongs to the value cell of a file property, whose value is the path
        /// of a file.
        /// </summary>
        internal static string ModelBasedInstrumentPropertyValueSelectFile => "Select File";
        internal static string ModelBasedInstrumentInvalidProperty => "The instrument model does not define this property.";

        #endregion

        #region Context menu, edit panel and field labels

        internal static string Instruments => "Instruments";
        internal static string Pins => "Pins";
        internal static string PinGroups => "Pin Groups";
        internal static string Sites => "Sites";
        internal static string Relays => "Relays";
        internal static string Connections => "Connections";
        internal static string Cut => "Cut";
        internal static string Copy => "Copy";
        internal static string Paste => "Paste";
        internal static string Delete => "Delete";
        internal static string Comment => "Comment";
        /// <summary>
        /// This message sends the user to the XML tab, where the raw text of an element the editor
        /// does not know can still be edited.
        /// </summary>
        internal static string UnsupportedElement => "The editor does not know this element. It can be edited in the XML tab.";
        /// <summary>
        /// UpgradeToChannelGroups is menu text, while DCPowerUpgradeToChannelExpansion further down
        /// labels a field of the edit panel.
        /// </summary>
        internal static string UpgradeToChannelGroups => "Upgrade to channel groups";
        internal static string Name => "Name";
        internal static string Id => "Id";
        internal static string RouteName => "Route name";
        internal static string NumberOfChannels => "Number of channels";
        internal static string NumberOfControlLines => "Number of control lines";
        internal static string PFILines => "PFI lines";
        internal static string FPGAFile => "FPGA file";
        internal static string CalibrationFile => "Calibration file";
        internal static string InstrumentTypeId => "Instrument type id";
        internal static string InstrumentTypeSelector => "Instrument type";
        internal static string MultiplexerType => "Multiplexer type id";
        internal static string Instrument => "Instrument";
        internal static string RelayDriverModule => "Relay driver module";
        internal static string ControlLine => "Control line";
        internal static string DeembeddingFilePath => "De-embedding file";
        internal static string DeembeddingOrientation => "De-embedding orientation";
        internal static string IviSwitch => "IVI switch name";
        internal static string TaskType => "Task type";
        internal static string ChannelList => "Channel list";
        internal static string PortsList => "Ports list";
        internal static string OpenStateDisplayLabel => "Open state label";
        internal static string ClosedStateDisplayLabel => "Closed state label";
        internal static string InstrumentGroup => "Group";
        internal static string InstrumentModel => "Instrument model";
        internal static string Category => "Category";
        internal static string Subcategory => "Subcategory";
        internal static string ModelBasedInstrumentResources => "Resources";
        internal static string ChannelGroups => "Channel groups";
        internal static string DCPowerUpgradeToChannelExpansion => "Channel expansion";
        internal static string RelayConfigurations => "Relay configurations";
        internal static string RelayPositionRelay => "Relay";
        internal static string RelayPositionPositionState => "Position";
        /// <summary>
        /// SiteNumber is the short label "Site", while SiteNumberIndicator and NumberOfSites give
        /// the longer wording for the site number and the site count.
        /// </summary>
        internal static string SiteNumber => "Site";
        internal static string SiteNumberIndicator => "Site number";
        internal static string NumberOfSites => "Number of sites";

        #endregion

        #region Connections grid

        /// <summary>
        /// The pin column has a fixed heading; the site columns that follow it repeat once per
        /// site.
        /// </summary>
        internal static string ConnectionsPinColumn => "Pin";
        /// <summary>
        /// Each site heading takes the site number in its {0} slot, for example
        /// string.Format(ConnectionsSiteChannelColumn, 2) gives "Site 2 Channel".
        /// </summary>
        internal static string ConnectionsSiteInstrumentColumn => "Site {0} Instrument";
        internal static string ConnectionsSiteChannelColumn => "Site {0} Channel";

        #endregion

        #region Pin group editor and channel groups grid

        /// <summary>
        /// These headings title the lists of the pin group editor, one list for each kind of pin
        /// that a group can refer to.
        /// </summary>
        internal static string DUTPins => "DUT Pins";
        internal static string SystemPins => "System Pins";
        /// <summary>
        /// As with the relay group editor, each pin list has its own select-all property even
        /// though all three texts are the same.
        /// </summary>
        internal static string SelectAllDUTPins => "Select all";
        internal static string SelectAllSystemPins => "Select all";
        internal static string SelectAllPinGroups => "Select all";
        /// <summary>
        /// The word Channels is kept apart from the Channel and ChannelGroups texts above, so each
        /// can be reworded alone.
        /// </summary>
        internal static string Channels => "Channels";

        #endregion
    }
}
