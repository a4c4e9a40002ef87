using System;
using System.IO;
using NationalInstruments.PinMapFramework.InstrumentLibrary;

namespace NationalInstruments.PinMapFramework.Editor
{
    #region IModelBasedLibrariesProvider Source

    /// <summary>
    /// Provides the instrument model library that model-based instruments use.
    /// </summary>
    internal interface IModelBasedLibrariesProvider
    {
        /// <summary>
        /// Gets the instrument model library.
        /// </summary>
        ModelLibrary ModelLibrary { get; }
    }

    #endregion

    #region ModelBasedLibrariesProvider Source

    /// <summary>
    /// Provides the instrument models shipped in the folder "InstrumentModels" beside the program.
    /// </summary>
    internal class ModelBasedLibrariesProvider : IModelBasedLibrariesProvider
    {
        /// <summary>
        /// The name of the folder of the model files, beside the program.
        /// </summary>
        internal const string ModelFolderName = "InstrumentModels";

        /// <summary>
        /// Construct an instance of the ModelBasedLibrariesProvider class and load the model files.
        /// </summary>
        public ModelBasedLibrariesProvider()
        {
            ModelLibrary = new ModelLibrary(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ModelFolderName));
        }

        /// <inheritdoc/>
        public ModelLibrary ModelLibrary { get; }
    }

    #endregion
}
