
/*
 * Keeps the attribute names of the pin map XML as string fields and converts between those names
 * and NodeFields values. ToNodeField takes a name read from the XML and returns the field it sets.
 * FromNodeField picks the attribute that a field is written to. The two are not inverses: several
 * fields share one attribute, so pin, relay and siteNumber cannot tell which field they came from
 * and map back to NotAField. Some names here, such as schemaVersion, channels or propertyName,
 * have no counterpart in either direction.
 */
namespace NationalInstruments.PinMapFramework.Editor
{
    static class PinMapXmlAttributes
    {
        public static readonly string name = "name";
        public static readonly string pin = "pin";
        public static readonly string relay = "relay";
        /// <summary>
        /// The XML attribute is "position", not the field's name.
        /// </summary>
        public static readonly string positionOfRelay = "position";
        public static readonly string numberOfChannels = "numberOfChannels";
        public static readonly string numberOfControlLines = "numberOfControlLines";
        public static readonly string maxPortNumber = "maxPortNumber";
        public static readonly string calibrationFilePath = "calibrationFilePath";
        public static readonly string PFILines = "PFILines";
        public static readonly string fpgaFilePath = "fpgaFilePath";
        public static readonly string instrumentTypeId = "instrumentTypeId";
        public static readonly string channel = "channel";
        public static readonly string controlLine = "controlLine";
        public static readonly string deembeddingFilePath = "deembeddingFilePath";
        public static readonly string deembeddingOrientation = "deembeddingOrientation";
        public static readonly string siteNumber = "siteNumber";
        public static readonly string instrument = "instrument";
        public static readonly string relayDriverModule = "relayDriverModule";
        public static readonly string multiplexer = "multiplexer";
        public static readonly string routeName = "routeName";
        public static readonly string multiplexerTypeId = "multiplexerTypeId";
        public static readonly string switchExecutiveVirtualDevice = "switchExecutiveVirtualDevice";
        public static readonly string id = "id";
        public static readonly string iviSwitchName = "iviSwitchName";
        /// <summary>
        /// schemaVersion, like propertyName, propertyValue, resourceOwner and channels, is matched
        /// neither in ToNodeField nor in FromNodeField, so it yields NotAField one way and is never
        /// returned the other way.
        /// </summary>
        public static readonly string schemaVersion = "schemaVersion";
        public static readonly string taskType = "taskType";
        public static readonly string channelList = "channelList";
        public static readonly string portsList = "portsList";
        public static readonly string openStateDisplayLabel = "openStateDisplayLabel";
        public static readonly string closedStateDisplayLabel = "closedStateDisplayLabel";
        /// <summary>
        /// Written as "group" in the XML; only this string, not the field name, is matched.
        /// </summary>
        public static readonly string instrumentGroup = "group";
        public static readonly string instrumentModel = "instrumentModel";
        public static readonly string category = "category";
        public static readonly string subcategory = "subcategory";
        public static readonly string propertyName = "propertyName";
        public static readonly string propertyValue = "propertyValue";
        /// <summary>
        /// Written as "owner" in the XML.
        /// </summary>
        public static readonly string resourceOwner = "owner";
        /// <summary>
        /// Distinct from channel: only the singular "channel" maps to NodeFields.Channel.
        /// </summary>
        public static readonly string channels = "channels";

        /// <summary>
        /// Compares the name against each known attribute in turn and returns the field of the one
        /// it equals. The names all differ, so the order of the checks does not change the result.
        /// The comparison is the ordinal, case-sensitive string equality of ==, so "Name" or "NAME"
        /// falls through to NotAField, and a null name matches nothing and also yields NotAField.
        /// </summary>
        public static NodeFields ToNodeField(string attributeName)
        {
            if (attributeName == name)
                return NodeFields.Name;
            if (attributeName == routeName)
                return NodeFields.RouteName;
            if (attributeName == numberOfChannels)
                return NodeFields.NumberOfChannels;
            if (attributeName == numberOfControlLines)
                return NodeFields.NumberOfControlLines;
            if (attributeName == PFILines)
                return NodeFields.PFILines;
            if (attributeName == fpgaFilePath)
                return NodeFields.FPGAFile;
            if (attributeName == calibrationFilePath)
                return NodeFields.CalibrationFile;
            if (attributeName == instrumentTypeId)
                return NodeFields.InstrumentTypeId;
            if (attributeName == id)
                return NodeFields.Id;
            if (attributeName == multiplexerTypeId)
                return NodeFields.MultiplexerType;
            // Each of these three names is shared by several fields (see FromNodeField), so the
            // name alone cannot pick one, and NotAField is returned as for an unknown name. For
            // example, FromNodeField(SystemRelay) gives "relay", and ToNodeField("relay") gives
            // NotAField, not SystemRelay.
            if (attributeName == pin || attributeName == relay || attributeName == siteNumber)
                return NodeFields.NotAField;
            if (attributeName == instrument)
                return NodeFields.Instrument;
            if (attributeName == channel)
                return NodeFields.Channel;
            if (attributeName == relayDriverModule)
                return NodeFields.RelayDriverModule;
            if (attributeName == controlLine)
                return NodeFields.ControlLine;
            if (attributeName == multiplexer)
                return NodeFields.Multiplexer;
            if (attributeName == switchExecutiveVirtualDevice)
                return NodeFields.SwitchExecutiveVirtualDevice;
            if (attributeName == deembeddingFilePath)
                return NodeFields.DeembeddingFilePath;
            if (attributeName == deembeddingOrientation)
                return NodeFields.DeembeddingOrientation;
            if (attributeName == iviSwitchName)
                return NodeFields.IviSwitch;
            if (attributeName == taskType)
                return NodeFields.TaskType;
            if (attributeName == channelList)
                return NodeFields.ChannelList;
            if (attributeName == portsList)
                return NodeFields.PortsList;
            if (attributeName == openStateDisplayLabel)
                return NodeFields.OpenStateDisplayLabel;
            if (attributeName == closedStateDisplayLabel)
                return NodeFields.ClosedStateDisplayLabel;
            if (attributeName == instrumentGroup)
                return NodeFields.InstrumentGroup;
            // ToNodeField("position") gives RelayPositionPositionState; the relay half of a relay
            // position is written as "relay" and is not recovered here.
            if (attributeName == positionOfRelay)
                return NodeFields.RelayPositionPositionState;
            if (attributeName == instrumentModel)
                return NodeFields.InstrumentModel;
            if (attributeName == category)
                return NodeFields.Category;
            if (attributeName == subcategory)
                return NodeFields.Subcategory;

            // Any name not matched above ends here, including null and names with no field such as
            // propertyName.
            return NodeFields.NotAField;
        }

        /// <summary>
        /// Gives the attribute a field is stored under, or null when the field has no attribute, so
        /// callers must check for null before using the result as an XML name. Unlike ToNodeField
        /// it maps many fields to one name, so the pin, relay and site cases cannot be reversed.
        /// </summary>
        public static string? FromNodeField(NodeFields field)
        {
            switch (field)
            {
                case NodeFields.Name:
                    return name;
                case NodeFields.RouteName:
                    return routeName;
                case NodeFields.NumberOfChannels:
                    return numberOfChannels;
                case NodeFields.NumberOfControlLines:
                    return numberOfControlLines;
                case NodeFields.PFILines:
                    return PFILines;
                case NodeFields.FPGAFile:
                    return fpgaFilePath;
                case NodeFields.CalibrationFile:
                    return calibrationFilePath;
                case NodeFields.DeembeddingFilePath:
                    return deembeddingFilePath;
                case NodeFields.DeembeddingOrientation:
                    return deembeddingOrientation;
                case NodeFields.InstrumentTypeId:
                    return instrumentTypeId;
                case NodeFields.Id:
                    return id;
                case NodeFields.MultiplexerType:
                    return multiplexerTypeId;
                // All three pin kinds share the single "pin" attribute; the attribute name does
                // not tell them apart.
                case NodeFields.DUTPin:
                case NodeFields.SystemPin:
                case NodeFields.PinReference:
                    return pin;
                // The four relay fields, including the relay half of a relay position, all write
                // "relay".
                case NodeFields.SiteRelay:
                case NodeFields.SystemRelay:
                case NodeFields.RelayReference:
                case NodeFields.RelayPositionRelay:
                    return relay;
                case NodeFields.RelayPositionPositionState:
                    return positionOfRelay;
                case NodeFields.Instrument:
                    return instrument;
                case NodeFields.RelayDriverModule:
                    return relayDriverModule;
                // Both site fields use "siteNumber".
                case NodeFields.SiteNumber:
                case NodeFields.SiteNumberIndicator:
                    return siteNumber;
                case NodeFields.Channel:
                    return channel;
                case NodeFields.ControlLine:
                    return controlLine;
                case NodeFields.Multiplexer:
                    return multiplexer;
                case NodeFields.SwitchExecutiveVirtualDevice:
                    return switchExecutiveVirtualDevice;
                case NodeFields.IviSwitch:
                    return iviSwitchName;
                case NodeFields.TaskType:
                    return taskType;
                case NodeFields.ChannelList:
                    return channelList;
                case NodeFields.PortsList:
                    return portsList;
                case NodeFields.OpenStateDisplayLabel:
                    return openStateDisplayLabel;
                case NodeFields.ClosedStateDisplayLabel:
                    return closedStateDisplayLabel;
                case NodeFields.InstrumentGroup:
                    return instrumentGroup;
                case NodeFields.InstrumentModel:
                    return instrumentModel;
                case NodeFields.Category:
                    return category;
                case NodeFields.Subcategory:
                    return subcategory;
            }
            // Fields with no case, such as NotAField itself, have no attribute and give null.
            return null;
        }
    }
}
