namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The fields of a node that the edit panel and the tree can show and edit.
    /// Most are backed by an attribute (see PinMapXmlAttributes.FromNodeField); the others have a control of their own.
    /// </summary>
    enum NodeFields
    {
        NotAField,
        Name,
        Id,
        Comment,
        RouteName,
        NumberOfChannels,
        NumberOfControlLines,
        PFILines,
        FPGAFile,
        CalibrationFile,
        InstrumentTypeId,
        InstrumentTypeSelector,
        MultiplexerType,
        Instrument,
        Channel,
        RelayDriverModule,
        ControlLine,
        Multiplexer,
        SwitchExecutiveVirtualDevice,
        DeembeddingFilePath,
        DeembeddingOrientation,
        IviSwitch,
        TaskType,
        ChannelList,
        PortsList,
        OpenStateDisplayLabel,
        ClosedStateDisplayLabel,
        InstrumentGroup,
        InstrumentModel,
        Category,
        Subcategory,
        ModelBasedInstrumentResources,
        ChannelGroups,
        DCPowerUpgradeToChannelExpansion,
        DUTPin,
        SystemPin,
        PinReference,
        PinGroup,
        SiteRelay,
        SystemRelay,
        RelayReference,
        RelayGroup,
        RelayConfiguration,
        RelayConfigurations,
        RelayPositionRelay,
        RelayPositionPositionState,
        SiteNumber,
        SiteNumberIndicator,
        NumberOfSites
    }
}
