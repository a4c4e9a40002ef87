using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Utility class for preloading any embedded resources such as icons, images, etc..
    /// </summary>
    class EmbeddedResourceLoader
    {
        #region Fields

        const string NameSpace = "NationalInstruments.PinMapFramework.Editor";

        /// <summary>
        /// Gets the assembly where the resources are loaded from.
        /// </summary>
        static readonly Assembly sAssembly = Assembly.GetExecutingAssembly();

        #endregion

        #region Methods

        /// <summary>
        /// Loads an icon resource into memory
        /// </summary>
        /// <param name="resourcePath">Path of the resource relative to the root namespace of the executing assembly.</param>
        /// <returns>The loaded icon.</returns>
        public static Icon LoadIcon(string resourcePath)
        {
            return new Icon(GetResourceStream(resourcePath));
        }

        /// <summary>
        /// Loads an image resource into memory.
        /// </summary>
        /// <param name="resourcePath">Path of the resource relative to the root namespace of the executing assembly.</param>
        /// <returns>The loaded image.</returns>
        public static Image LoadImage(string resourcePath)
        {
            return Image.FromStream(GetResourceStream(resourcePath));
        }

        /// <summary>
        /// Gets the resource stream for the specified resource
        /// </summary>
        /// <param name="resourcePath">Path of the resource relative to the root namespace of the executing assembly.</param>
        /// <returns>Resource stream as specified by the path.</returns>
        static Stream GetResourceStream(string resourcePath)
        {
            return sAssembly.GetManifestResourceStream(NameSpace + "." + resourcePath);
        }
        #endregion
    }
}
