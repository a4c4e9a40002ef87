using System.Collections.Generic;
using NationalInstruments.PinMapFramework.InstrumentLibrary.ATML;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.Utilities
{
    #region PropertyItem Source

    /// <summary>
    /// Base of the user properties read from an instrument model file.
    /// </summary>
    internal abstract class PropertyItem : IPropertyItem
    {
        /// <summary>
        /// Construct an instance of the PropertyItem class.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="defaultValue">The default value of the property.</param>
        protected PropertyItem(string name, string defaultValue)
        {
            Name = name;
            StringValue = defaultValue;
        }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string StringValue { get; }
    }

    #endregion

    #region Property Sources

    /// <summary>
    /// A property whose value is any text.
    /// </summary>
    internal class StringProperty : PropertyItem, IStringProperty
    {
        public StringProperty(string name, string defaultValue) : base(name, defaultValue) { }
    }

    /// <summary>
    /// A property whose value is an integer.
    /// </summary>
    internal class IntProperty : PropertyItem, IIntProperty
    {
        public IntProperty(string name, string defaultValue) : base(name, defaultValue) { }
    }

    /// <summary>
    /// A property whose value is a real number.
    /// </summary>
    internal class RealProperty : PropertyItem, IRealProperty
    {
        public RealProperty(string name, string defaultValue) : base(name, defaultValue) { }
    }

    /// <summary>
    /// A property whose value is "true" or "false".
    /// </summary>
    internal class BoolProperty : PropertyItem, IBoolProperty
    {
        private static readonly IValueElement[] sBoolValueElements = { new ValueElement("true"), new ValueElement("false") };

        public BoolProperty(string name, string defaultValue) : base(name, defaultValue) { }

        /// <inheritdoc/>
        public IEnumerable<IValueElement> BoolValueElements => sBoolValueElements;
    }

    /// <summary>
    /// A property whose value is chosen among the choices of the model.
    /// </summary>
    internal class EnumProperty : PropertyItem, IEnumProperty
    {
        public EnumProperty(string name, string defaultValue, IEnumerable<IValueElement> enumValueElements) : base(name, defaultValue)
        {
            EnumValueElements = enumValueElements;
        }

        /// <inheritdoc/>
        public IEnumerable<IValueElement> EnumValueElements { get; }
    }

    /// <summary>
    /// A property whose value is the path of a file.
    /// </summary>
    internal class FileProperty : PropertyItem, IFileProperty
    {
        public FileProperty(string name, string defaultValue, IEnumerable<IFileExtension> fileExtensions, bool useAbsolutePath) : base(name, defaultValue)
        {
            FileExtensions = fileExtensions;
            UseAbsolutePath = useAbsolutePath;
        }

        /// <inheritdoc/>
        public IEnumerable<IFileExtension> FileExtensions { get; }

        /// <inheritdoc/>
        public bool UseAbsolutePath { get; }
    }

    #endregion

    #region Element Sources

    /// <summary>
    /// One value a bool or enum property can take.
    /// </summary>
    internal class ValueElement : IValueElement
    {
        public ValueElement(string stringValue)
        {
            StringValue = stringValue;
        }

        /// <inheritdoc/>
        public string StringValue { get; }
    }

    /// <summary>
    /// One kind of file a file property accepts.
    /// </summary>
    internal class FileExtension : IFileExtension
    {
        public FileExtension(string description, string extension)
        {
            Description = description;
            Extension = extension;
        }

        /// <inheritdoc/>
        public string Description { get; }

        /// <inheritdoc/>
        public string Extension { get; }
    }

    #endregion
}
