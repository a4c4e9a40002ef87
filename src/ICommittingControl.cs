using System;
using System.ComponentModel;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// A control that holds a typed value until it is committed.
    /// </summary>
    interface ICommittingControl
    {
        /// <summary>Commits the typed value if it was changed; returns whether it was committed.</summary>
        bool CommitIfModified();

        /// <summary>Raised after a value was committed.</summary>
        event EventHandler CommittedValue;

        /// <summary>Raised before a value is committed; can cancel the commit.</summary>
        event CancelEventHandler CommittingValue;
    }
}
