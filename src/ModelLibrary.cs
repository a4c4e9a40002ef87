using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;
using NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary
{
    #region InstrumentLibraryException Source

    /// <summary>
    /// Thrown when the instrument model library cannot read a model file or does not have a model.
    /// </summary>
    internal class InstrumentLibraryException : Exception
    {
        /// <summary>
        /// Construct an instance of the InstrumentLibraryException class.
        /// </summary>
        /// <param name="message">The description of the failure.</param>
        /// <param name="innerException">The failure that caused this one, if any.</param>
        public InstrumentLibraryException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    #endregion

    #region ModelLibrary Source

    /// <summary>
    /// The instrument models that model-based instruments can use, read from the model files of a folder.
    /// </summary>
    /// <remarks>
    /// A model file holds one model:
    /// <code>
    /// &lt;InstrumentModel name="..." category="..." subcategory="..."&gt;
    ///   &lt;ModelProperty name="STS.Deembedding" value="true"/&gt;
    ///   &lt;Resource name="..."&gt;
    ///     &lt;StringProperty name="..." default="..."/&gt;
    ///     &lt;IntProperty name="..." default="..."/&gt;
    ///     &lt;RealProperty name="..." default="..."/&gt;
    ///     &lt;BoolProperty name="..." default="true"/&gt;
    ///     &lt;EnumProperty name="..." default="..."&gt;&lt;Choice value="..."/&gt;&lt;/EnumProperty&gt;
    ///     &lt;FileProperty name="..." default="..." useAbsolutePath="false"&gt;
    ///       &lt;Extension description="Touchstone Files" extension=".s2p"/&gt;
    ///     &lt;/FileProperty&gt;
    ///   &lt;/Resource&gt;
    /// &lt;/InstrumentModel&gt;
    /// </code>
    /// </remarks>
    internal class ModelLibrary
    {
        #region Model

        private class Model
        {
            public string Name;
            public string Category;
            public string Subcategory;
            public Dictionary<string, string> ModelProperties = new Dictionary<string, string>();
            public PropertyItemList[] Resources;
        }

        #endregion

        #region Fields

        private readonly Dictionary<string, Model> mModels = new Dictionary<string, Model>();

        #endregion

        #region Constructor

        /// <summary>
        /// Construct an instance of the ModelLibrary class holding the models of every *.xml file of a folder.
        /// </summary>
        /// <param name="folder">The folder of the model files; when it does not exist the library is empty.</param>
        /// <exception cref="InstrumentLibraryException">A model file cannot be read, or two files have the same model name.</exception>
        public ModelLibrary(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(file => file, StringComparer.OrdinalIgnoreCase))
            {
                Model model = ReadModelFile(file);
                if (mModels.ContainsKey(model.Name))
                {
                    throw new InstrumentLibraryException("The instrument model '" + model.Name + "' of '" + file + "' is already defined.");
                }
                mModels.Add(model.Name, model);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the library holds at least one model.
        /// </summary>
        public bool ModelBasedInstrumentAreAvailable => mModels.Count != 0;

        /// <summary>
        /// Gets the names of the models, sorted.
        /// </summary>
        public IEnumerable<string> ModelNames => mModels.Keys.OrderBy(name => name, StringComparer.OrdinalIgnoreCase).ToArray();

        #endregion

        #region Methods

        /// <summary>
        /// Gets the category and subcategory of a model; both are empty for a model the library does not have.
        /// </summary>
        /// <param name="model">The name of the model.</param>
        /// <param name="category">The category of the model.</param>
        /// <param name="subcategory">The subcategory of the model, empty when it has none.</param>
        public void GetModelCategory(string model, out string category, out string subcategory)
        {
            if (TryGetModel(model, out Model found))
            {
                category = found.Category;
                subcategory = found.Subcategory;
            }
            else
            {
                category = string.Empty;
                subcategory = string.Empty;
            }
        }

        /// <summary>
        /// Gets the value of a model property, e.g. "STS.Deembedding".
        /// </summary>
        /// <param name="model">The name of the model.</param>
        /// <param name="propertyName">The name of the model property.</param>
        /// <param name="value">The value of the model property, null when there is none.</param>
        /// <returns>True when the library has the model and the model has the property.</returns>
        public bool TryGetModelPropertyValue(string model, string propertyName, out string value)
        {
            value = null;
            return TryGetModel(model, out Model found) && propertyName != null && found.ModelProperties.TryGetValue(propertyName, out value);
        }

        /// <summary>
        /// Gets the user properties of a model, one list per resource.
        /// </summary>
        /// <param name="model">The name of the model.</param>
        /// <returns>The user properties of each resource of the model.</returns>
        /// <exception cref="InstrumentLibraryException">The library does not have the model.</exception>
        public PropertyItemList[] GetModelUserProperties(string model)
        {
            if (!TryGetModel(model, out Model found))
            {
                throw new InstrumentLibraryException("The instrument model '" + model + "' is not in the instrument model library.");
            }
            return found.Resources;
        }

        private bool TryGetModel(string model, out Model found)
        {
            found = null;
            return model != null && mModels.TryGetValue(model, out found);
        }

        #endregion

        #region Reading model files

        private static Model ReadModelFile(string file)
        {
            try
            {
                XElement root = XDocument.Load(file).Root;
                if (root.Name.LocalName != "InstrumentModel" || string.IsNullOrEmpty(GetAttribute(root, "name")))
                {
                    throw new InstrumentLibraryException("the root must be an InstrumentModel element with a name.");
                }

                Model model = new Model
                {
                    Name = GetAttribute(root, "name"),
                    Category = GetAttribute(root, "category"),
                    Subcategory = GetAttribute(root, "subcategory")
                };

                foreach (XElement modelProperty in root.Elements("ModelProperty"))
                {
                    model.ModelProperties[GetAttribute(modelProperty, "name")] = GetAttribute(modelProperty, "value");
                }

                model.Resources = root.Elements("Resource")
                    .Select(resource => new PropertyItemList(GetAttribute(resource, "name"), resource.Elements().Select(ReadProperty).ToArray()))
                    .ToArray();

                return model;
            }
            catch (Exception exception) when (exception is XmlException || exception is IOException || exception is UnauthorizedAccessException || exception is InstrumentLibraryException)
            {
                throw new InstrumentLibraryException("The instrument model file '" + file + "' cannot be read: " + exception.Message, exception);
            }
        }

        private static IPropertyItem ReadProperty(XElement element)
        {
            string name = GetAttribute(element, "name");
            string defaultValue = GetAttribute(element, "default");

            switch (element.Name.LocalName)
            {
                case "StringProperty":
                    return new StringProperty(name, defaultValue);
                case "IntProperty":
                    return new IntProperty(name, defaultValue);
                case "RealProperty":
                    return new RealProperty(name, defaultValue);
                case "BoolProperty":
                    return new BoolProperty(name, defaultValue);
                case "EnumProperty":
                    return new EnumProperty(name, defaultValue,
                        element.Elements("Choice").Select(choice => new ValueElement(GetAttribute(choice, "value"))).ToArray());
                case "FileProperty":
                    return new FileProperty(name, defaultValue,
                        element.Elements("Extension").Select(extension => new FileExtension(GetAttribute(extension, "description"), GetAttribute(extension, "extension"))).ToArray(),
                        string.Equals(GetAttribute(element, "useAbsolutePath"), "true", StringComparison.OrdinalIgnoreCase));
                default:
                    throw new InstrumentLibraryException("unknown property element '" + element.Name.LocalName + "' in resource '" + GetAttribute(element.Parent, "name") + "'.");
            }
        }

        private static string GetAttribute(XElement element, string name)
        {
            return (string)element.Attribute(name) ?? string.Empty;
        }

        #endregion
    }

    #endregion
}
