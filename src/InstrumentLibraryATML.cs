using System.Collections.Generic;

namespace NationalInstruments.PinMapFramework.InstrumentLibrary.ATML
{
    #region Property interfaces

    /// <summary>
    /// One user property of a resource of an instrument model.
    /// </summary>
    internal interface IPropertyItem
    {
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the default value of the property, as written in a pin map file.
        /// </summary>
        string StringValue { get; }
    }

    /// <summary>
    /// A property whose value is any text.
    /// </summary>
    internal interface IStringProperty : IPropertyItem
    {
    }

    /// <summary>
    /// A property whose value is an integer.
    /// </summary>
    internal interface IIntProperty : IPropertyItem
    {
    }

    /// <summary>
    /// A property whose value is a real number.
    /// </summary>
    internal interface IRealProperty : IPropertyItem
    {
    }

    /// <summary>
    /// A property whose value is a boolean, chosen among its value elements.
    /// </summary>
    internal interface IBoolProperty : IPropertyItem
    {
        /// <summary>
        /// Gets the values the property can take.
        /// </summary>
        IEnumerable<IValueElement> BoolValueElements { get; }
    }

    /// <summary>
    /// A property whose value is chosen among a list of values.
    /// </summary>
    internal interface IEnumProperty : IPropertyItem
    {
        /// <summary>
        /// Gets the values the property can take.
        /// </summary>
        IEnumerable<IValueElement> EnumValueElements { get; }
    }

    /// <summary>
    /// A property whose value is the path of a file.
    /// </summary>
    internal interface IFileProperty : IPropertyItem
    {
        /// <summary>
        /// Gets the kinds of files the property accepts.
        /// </summary>
        IEnumerable<IFileExtension> FileExtensions { get; }

        /// <summary>
        /// Gets whether the path is kept absolute (true) or made relative to the pin map file (false).
        /// </summary>
        bool UseAbsolutePath { get; }
    }

    #endregion

    #region Elements of properties

    /// <summary>
    /// One value a bool or enum property can take.
    /// </summary>
    internal interface IValueElement
    {
        /// <summary>
        /// Gets the value as written in a pin map file.
        /// </summary>
        string StringValue { get; }
    }

    /// <summary>
    /// One kind of file a file property accepts.
    /// </summary>
    internal interface IFileExtension
    {
        /// <summary>
        /// Gets the description of the kind of file, e.g. "Touchstone Files".
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the extension of the file name, with its dot, e.g. ".s2p".
        /// </summary>
        string Extension { get; }
    }

    #endregion

    #region PropertyItemList Source

    /// <summary>
    /// The user properties of one resource of an instrument model.
    /// </summary>
    internal class PropertyItemList
    {
        /// <summary>
        /// Construct an instance of the PropertyItemList class.
        /// </summary>
        /// <param name="name">The name of the resource.</param>
        /// <param name="properties">The user properties of the resource.</param>
        public PropertyItemList(string name, IEnumerable<IPropertyItem> properties)
        {
            Name = name;
            Properties = properties;
        }

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the user properties of the resource.
        /// </summary>
        public IEnumerable<IPropertyItem> Properties { get; }
    }

    #endregion
}
