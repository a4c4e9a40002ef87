using System.Collections.Generic;
using System.Xml;
using NationalInstruments.PinMapFramework.InstrumentLibrary;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The node editor as the field controls of the edit panel see it.
    /// </summary>
    interface INodeEditor
    {
        /// <summary>Gets the edited node.</summary>
        XmlNode Node { get; }

        /// <summary>Gets the controller of the edited file.</summary>
        IFileEditingController IFileEditingController { get; }

        /// <summary>Gets the instrument model library.</summary>
        ModelLibrary ModelLibrary { get; }

        /// <summary>Gets the editable value of a field.</summary>
        string GetFieldDisplayValue(NodeFields field);

        /// <summary>Adds RelayReference children in the order given and removes the named ones, as one undo step.</summary>
        void AddAndRemoveRelayReferences(IEnumerable<string> relayReferencesToAdd, IEnumerable<string> relayReferencesToDelete);

        /// <summary>Adds PinReference children in the order given and removes the named ones, as one undo step.</summary>
        void AddAndRemovePinReferences(IEnumerable<string> pinReferencesToAdd, IEnumerable<string> pinReferencesToDelete);

        /// <summary>Writes the value of a model-based instrument resource property, as one undo step.</summary>
        void UpdateModelBasedInstrumentResourceProperty(XmlNode propertyNode, string propertyName, string propertyValue);
    }
}
