using System.Reflection;
using NationalInstruments.PinMapFramework.Properties;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Finds the text of a LocalizedStrings property by the name of that property.
    /// </summary>
    internal static class TextLocalizer
    {
        #region Methods

        /// <summary>
        /// Gets the text of the LocalizedStrings property with the given name.
        /// </summary>
        /// <param name="propertyName">Name of the property, e.g. an element's local name or a designer text.</param>
        /// <returns>The text of that property, or <paramref name="propertyName"/> itself when there is no such
        /// property (for instance when it is handed text that is already translated).</returns>
        internal static string GetLocalizedStringFromPropertyName(string propertyName)
        {
            PropertyInfo property = typeof(LocalizedStrings).GetProperty(propertyName,
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return property != null ? (string)property.GetValue(null) : propertyName;
        }

        #endregion
    }
}
