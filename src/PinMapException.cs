using System;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// An error found in a pin map file, with the line of the file where it was found.
    /// </summary>
    internal class PinMapException : Exception
    {
        #region Constructors

        /// <summary>
        /// Constructor of the <see cref="PinMapException"/> class.
        /// </summary>
        /// <param name="message">The description of the error.</param>
        /// <param name="lineNumber">The 1-based line of the pin map XML text at fault, or -1 when unknown.</param>
        internal PinMapException(string message, int lineNumber) : base(message)
        {
            LineNumber = lineNumber;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the 1-based line of the pin map XML text at fault, or -1 when unknown.
        /// </summary>
        public int LineNumber { get; }

        #endregion
    }
}
