using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region PinMapModelBasedInstrumentPropertyValidationError Source

    /// <summary>
    /// One resource property value of a model-based instrument that does not fit its instrument model.
    /// </summary>
    internal class PinMapModelBasedInstrumentPropertyValidationError
    {
        /// <summary>
        /// Constructor of the <see cref="PinMapModelBasedInstrumentPropertyValidationError"/> class.
        /// </summary>
        /// <param name="instrument">The name of the model-based instrument.</param>
        /// <param name="resource">The owner of the Resource element holding the property.</param>
        /// <param name="property">The name of the property.</param>
        /// <param name="errorMessage">Why the value does not fit the property.</param>
        internal PinMapModelBasedInstrumentPropertyValidationError(string instrument, string resource, string property, string errorMessage)
        {
            Instrument = instrument;
            Resource = resource;
            Property = property;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets the name of the model-based instrument.
        /// </summary>
        public string Instrument { get; }

        /// <summary>
        /// Gets the owner of the Resource element holding the property.
        /// </summary>
        public string Resource { get; }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public string Property { get; }

        /// <summary>
        /// Gets why the value does not fit the property, e.g. "'abc' is not an integer.".
        /// </summary>
        public string ErrorMessage { get; }
    }

    #endregion

    #region PinMapModelBasedInstrumentPropertyValidationException Source

    /// <summary>
    /// The resource property values of model-based instruments that do not fit their instrument model.
    /// Its message lists each of them.
    /// </summary>
    internal class PinMapModelBasedInstrumentPropertyValidationException : PinMapException
    {
        #region Constructors

        /// <summary>
        /// Constructor of the <see cref="PinMapModelBasedInstrumentPropertyValidationException"/> class.
        /// </summary>
        /// <param name="validationErrors">The values that do not fit their property.</param>
        /// <param name="lineNumber">The 1-based line of the first of them, or -1 when unknown.</param>
        internal PinMapModelBasedInstrumentPropertyValidationException(IEnumerable<PinMapModelBasedInstrumentPropertyValidationError> validationErrors, int lineNumber)
            : base(GetMessage(validationErrors), lineNumber)
        {
            ValidationErrors = validationErrors.ToArray();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the values that do not fit their property.
        /// </summary>
        public IEnumerable<PinMapModelBasedInstrumentPropertyValidationError> ValidationErrors { get; }

        #endregion

        #region Methods

        private static string GetMessage(IEnumerable<PinMapModelBasedInstrumentPropertyValidationError> validationErrors)
        {
            string message = "Some resource properties of model-based instruments have values that do not fit their instrument model:";
            foreach (PinMapModelBasedInstrumentPropertyValidationError error in validationErrors)
            {
                message += Environment.NewLine + "Instrument '" + error.Instrument + "', resource '" + error.Resource +
                    "', property '" + error.Property + "': " + error.ErrorMessage;
            }
            return message;
        }

        #endregion
    }

    #endregion
}
