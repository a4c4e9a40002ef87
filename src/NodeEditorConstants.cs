namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Contains global constants for use by the NodesEditor
    /// </summary>
    class NodeEditorConstants
    {
        /// <summary>
        /// This default string represents no change to the relays
        /// </summary>
        internal const string DefaultRelayPosition = "<no action>";

        /// <summary>
        /// The name of the column containing the resulting relay state
        /// </summary>
        internal const string RelayResultColumnName = "Final Relay States";

        /// <summary>
        /// The minimum width of the columns for relays in the spreadsheet. Each column will acutally be the max of this and the width required to show the label.
        /// </summary>
        internal const int MinimumRelayConfigurationColumnWidth = 100;

        /// <summary>
        /// The minimum width of the columns for channel groups in the spreadsheet. Each column will acutally be the max of this and the width required to show the label.
        /// </summary>
        internal const int MinimumChannelGroupConfigurationColumnWidth = 150;

        /// <summary>
        /// The default name of the common DC power channel group
        /// </summary>
        internal const string DefaultDCPowerChannelGroupName = "CommonDCPowerChannelGroup";
    }
}
