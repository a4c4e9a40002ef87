using System;
using System.IO;
using System.Linq;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// The features that the settings file beside the program can turn on.
    /// </summary>
    enum ExtensionSettingsFeature
    {
        ExtendedTopologies
    }

    /// <summary>
    /// Reads the settings file beside the program: a plain text file that names one enabled feature per line.
    /// </summary>
    static class ExtensionSettings
    {
        /// <summary>The name of the settings file in the program's folder.</summary>
        internal const string SettingsFileName = "PinMapEditor.settings";

        /// <summary>
        /// Whether the settings file names the feature; without a settings file no feature is enabled.
        /// </summary>
        internal static bool IsFeatureEnabledInSettingsFile(ExtensionSettingsFeature feature)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingsFileName);
            return File.Exists(path) && File.ReadAllLines(path).Any(line => line.Trim() == feature.ToString());
        }
    }
}
