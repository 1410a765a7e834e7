// Stand-in for the host framework's attribute model: the host program can't be had here and is
// not rebuilt. Only the members that src/, the example host and the tests call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Who may write an attribute: the user (ReadWrite), or only the analyzer (ReadOnly, Output).
    /// </summary>
    public enum AttributeAccess
    {
        ReadWrite,
        ReadOnly,
        Output
    }

    /// <summary>
    /// When the host sends an attribute to the analyzer; kept by the stand-in and not acted on.
    /// </summary>
    public enum UpdateBehavior
    {
        OnCommit,
        RequireExplicit,
        CacheInitiate
    }

    /// <summary>
    /// The unit of an attribute's value, shown after its text.
    /// </summary>
    public enum Units
    {
        None,
        Hertz,
        Second,
        PsdPowerLogScale,
        DbmPower,
        DecibelMilliwatts,
        Decibels,
        Percent
    }

    /// <summary>
    /// How a number shown with a digit count is written.
    /// </summary>
    public enum DoubleFormattingMode
    {
        SmartMaximum3Digits
    }

    /// <summary>
    /// One setting or result as the host shows, sets and reads it.
    /// </summary>
    public interface IDriverAttribute
    {
        /// <summary>The key under which the host files the attribute.</summary>
        string Tag { get; }

        /// <summary>The label shown to the user.</summary>
        string DisplayName { get; }

        /// <summary>The folder that groups the attribute.</summary>
        string Folder { get; }

        /// <summary>The analyzer's identifier of the attribute.</summary>
        int Identifier { get; }

        /// <summary>Whether the user may write the attribute.</summary>
        AttributeAccess Access { get; }

        /// <summary>The selector pairs as key+index joined by '/'.</summary>
        string SelectorString { get; }

        /// <summary>The value; setting it is the user's write and is checked.</summary>
        object Value { get; set; }

        /// <summary>The value as text, with its unit.</summary>
        string ValueText { get; }

        /// <summary>Takes the value that the host read from the analyzer.</summary>
        void UpdateFromAnalyzer(double value);

        /// <summary>Whether the attribute is enabled, given the host's tag → attribute dictionary.</summary>
        bool IsEnabled(IDictionary<string, IDriverAttribute> attributes);
    }

    /// <summary>
    /// Decides whether an attribute is enabled from the other attributes.
    /// </summary>
    public interface IAttributeStateChecker
    {
        /// <summary>Whether the attribute is enabled, given the host's tag → attribute dictionary.</summary>
        bool IsEnabled(IDictionary<string, IDriverAttribute> attributes);
    }

    /// <summary>
    /// Always enabled.
    /// </summary>
    public class DefaultStateChecker : IAttributeStateChecker
    {
        /// <inheritdoc/>
        public bool IsEnabled(IDictionary<string, IDriverAttribute> attributes) => true;
    }

    /// <summary>
    /// Finds attributes in the host's lists.
    /// </summary>
    public static class AttributeUtility
    {
        /// <summary>
        /// The attribute with the tag; a tag that none has is an error that names it.
        /// </summary>
        public static IDriverAttribute GetAttributeFromTag(IEnumerable<IDriverAttribute> attributes, string tag)
        {
            return attributes.FirstOrDefault(attribute => attribute.Tag == tag)
                ?? throw new KeyNotFoundException("No attribute has the tag " + tag + ".");
        }
    }

    /// <summary>
    /// The attribute that AttributeFactory makes.
    /// </summary>
    internal class DriverAttribute : IDriverAttribute
    {
        private readonly Dictionary<string, int> selector;
        private readonly IAttributeStateChecker stateChecker;
        private readonly Units units;
        private readonly IRangeChecker rangeChecker;
        private readonly IValueFormatter formatter;
        private object value;

        internal DriverAttribute(AttributeAccess access, int identifier, Dictionary<string, int> selector,
            string displayName, string tag, string folder, IAttributeStateChecker stateChecker, object defaultValue,
            Units units, IRangeChecker rangeChecker, IValueFormatter formatter)
        {
            Access = access;
            Identifier = identifier;
            this.selector = selector;
            DisplayName = displayName;
            Tag = tag;
            Folder = folder;
            this.stateChecker = stateChecker;
            value = defaultValue;
            this.units = units;
            this.rangeChecker = rangeChecker;
            this.formatter = formatter ?? new PlainFormatter();
        }

        public string Tag { get; }

        public string DisplayName { get; }

        public string Folder { get; }

        public int Identifier { get; }

        public AttributeAccess Access { get; }

        public string SelectorString => FormatSelector(selector);

        public object Value
        {
            get => value;
            set
            {
                if (Access != AttributeAccess.ReadWrite)
                {
                    throw new InvalidOperationException(DisplayName + " is " + Access + " and takes no user value.");
                }

                object typed = Convert.ChangeType(value, this.value.GetType(), CultureInfo.InvariantCulture);
                this.value = rangeChecker == null ? typed : rangeChecker.Check(DisplayName, typed);
            }
        }

        public string ValueText =>
            value is double number && double.IsNaN(number) ? string.Empty : formatter.Format(value, units);

        public void UpdateFromAnalyzer(double value)
        {
            this.value = Convert.ChangeType(value, this.value.GetType(), CultureInfo.InvariantCulture);
        }

        public bool IsEnabled(IDictionary<string, IDriverAttribute> attributes) => stateChecker.IsEnabled(attributes);

        /// <summary>The selector pairs as key+index joined by '/', in order.</summary>
        internal static string FormatSelector(Dictionary<string, int> selector)
        {
            return string.Join("/", selector.Select(pair => pair.Key + pair.Value));
        }
    }
}
