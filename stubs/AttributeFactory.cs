// Stand-in for the host framework's attribute factory and for the mode's own attributes: the host
// program can't be had here and is not rebuilt. Only the members that src/, the example host and
// the tests call; bool arguments that nothing here uses are taken and left.
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Makes the attributes of a measurement, in the argument orders that the measurements pass.
    /// </summary>
    public static class AttributeFactory
    {
        /// <summary>
        /// The measurement enabled attribute, a boolean under its own identifier; the measurement's
        /// identifier is taken and left.
        /// </summary>
        public static IDriverAttribute CreateMeasurementEnabledAttribute(AttributeAccess access,
            UpdateBehavior updateBehavior, int measurementIdentifier, int identifier, Dictionary<string, int> selector,
            bool forAcquisition, bool visible, string displayName, string tag, string folder,
            IAttributeStateChecker stateChecker, bool defaultValue)
        {
            return new DriverAttribute(access, identifier, selector, displayName, tag, folder, stateChecker,
                defaultValue, Units.None, null, null);
        }

        /// <summary>A whole number that is clamped into its range.</summary>
        public static IDriverAttribute CreateIntegerCoercibleAttribute(AttributeAccess access,
            UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selector, bool forAcquisition,
            bool visible, string displayName, string tag, string folder, IAttributeStateChecker stateChecker,
            long defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, bool cached)
        {
            return new DriverAttribute(access, identifier, selector, displayName, tag, folder, stateChecker,
                defaultValue, unitsChecker.Units, range, null);
        }

        /// <summary>A whole number that is refused outside its range.</summary>
        public static IDriverAttribute CreateIntegerAttribute(AttributeAccess access, UpdateBehavior updateBehavior,
            int identifier, Dictionary<string, int> selector, bool forAcquisition, bool visible, string displayName,
            string tag, string folder, IAttributeStateChecker stateChecker, long defaultValue,
            DefaultMetricUnitsChecker unitsChecker, DefaultIntegerRangeChecker rangeChecker, bool cached)
        {
            return new DriverAttribute(access, identifier, selector, displayName, tag, folder, stateChecker,
                defaultValue, unitsChecker.Units, rangeChecker, null);
        }

        /// <summary>A real number shown by its formatter.</summary>
        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess access, UpdateBehavior updateBehavior,
            int identifier, Dictionary<string, int> selector, bool forAcquisition, bool visible, string displayName,
            string tag, string folder, IAttributeStateChecker stateChecker, double defaultValue,
            DefaultMetricUnitsChecker unitsChecker, DefaultDoubleRangeChecker rangeChecker, IValueFormatter formatter,
            bool cached)
        {
            return new DriverAttribute(access, identifier, selector, displayName, tag, folder, stateChecker,
                defaultValue, unitsChecker.Units, rangeChecker, formatter);
        }

        /// <summary>A real number shown with at most that many significant digits and an SI prefix.</summary>
        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess access, UpdateBehavior updateBehavior,
            int identifier, Dictionary<string, int> selector, bool forAcquisition, bool visible, string displayName,
            string tag, string folder, IAttributeStateChecker stateChecker, double defaultValue,
            DefaultMetricUnitsChecker unitsChecker, DefaultDoubleRangeChecker rangeChecker, int digits,
            DoubleFormattingMode formattingMode, bool cached)
        {
            return CreateDoubleAttribute(access, updateBehavior, identifier, selector, forAcquisition, visible,
                displayName, tag, folder, stateChecker, defaultValue, unitsChecker, rangeChecker,
                new DigitsFormatter(digits), cached);
        }

        /// <summary>A boolean shown as an enum of two entries.</summary>
        public static IDriverAttribute CreateBooleanEnumAttribute(AttributeAccess access,
            UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selector, bool forAcquisition,
            bool visible, string displayName, string tag, string folder, IAttributeStateChecker stateChecker,
            bool defaultValue, bool cached)
        {
            return CreateBooleanAttribute(access, updateBehavior, identifier, selector, forAcquisition, visible,
                displayName, tag, folder, stateChecker, defaultValue, cached);
        }

        /// <summary>A boolean.</summary>
        public static IDriverAttribute CreateBooleanAttribute(AttributeAccess access, UpdateBehavior updateBehavior,
            int identifier, Dictionary<string, int> selector, bool forAcquisition, bool visible, string displayName,
            string tag, string folder, IAttributeStateChecker stateChecker, bool defaultValue, bool cached)
        {
            return new DriverAttribute(access, identifier, selector, displayName, tag, folder, stateChecker,
                defaultValue, Units.None, null, null);
        }

        /// <summary>An enum: a key that the labels do not list is refused, and a key shows its label.</summary>
        public static IDriverAttribute CreateEnumAttribute<T>(AttributeAccess access, UpdateBehavior updateBehavior,
            int identifier, Dictionary<string, int> selector, bool forAcquisition, bool visible, string displayName,
            string tag, string folder, IAttributeStateChecker stateChecker, Dictionary<T, string> labels,
            T defaultValue, bool repeating, bool stringBased)
        {
            var keys = new EnumKeyChecker<T>(labels);
            return new DriverAttribute(access, identifier, selector, displayName, tag, folder, stateChecker,
                defaultValue, Units.None, keys, keys);
        }

        /// <summary>A spectrum, fetched through its operation at its selector.</summary>
        public static IDriverAttribute CreateFloatSpectrumAttribute(AttributeAccess access,
            UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selector, bool forAcquisition,
            string displayName, string tag, string folder, IAttributeStateChecker stateChecker,
            FetchSpectrumOperation fetch, DefaultMetricUnitsChecker unitsChecker)
        {
            return new SpectrumAttribute(access, identifier, selector, displayName, tag, folder, stateChecker,
                unitsChecker.Units, fetch, null);
        }

        /// <summary>An array of spectra, fetched through its operation at each selector that the builder makes.</summary>
        public static IDriverAttribute CreateFloatSpectrumArrayAttribute(AttributeAccess access,
            UpdateBehavior updateBehavior, int identifier, Dictionary<string, int> selector, bool forAcquisition,
            string displayName, string tag, string folder, IAttributeStateChecker stateChecker,
            ACPTraceSelectorStringsBuilder selectorStringsBuilder, FetchSpectrumOperation fetch,
            DefaultMetricUnitsChecker unitsChecker)
        {
            return new SpectrumAttribute(access, identifier, selector, displayName, tag, folder, stateChecker,
                unitsChecker.Units, fetch, selectorStringsBuilder);
        }
    }

    /// <summary>
    /// The mode's own attributes that the measurement reads: the mode is the host's.
    /// </summary>
    public static class ModeAttributes
    {
        private const string ModeFolder = "Mode";

        /// <summary>Reference level, minimum RBW and RBW filter compensation, as the host makes them.</summary>
        public static IEnumerable<IDriverAttribute> CreateModeAttributes()
        {
            var none = new Dictionary<string, int>();
            return new List<IDriverAttribute>
            {
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadWrite, UpdateBehavior.OnCommit, 0, none,
                    true, true, "Reference Level", AttributeTag.ReferenceLevel.ToString(), ModeFolder,
                    new DefaultStateChecker(), 0d, new DefaultMetricUnitsChecker(Units.DbmPower),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new LogUnitsFormatter(), true),
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadWrite, UpdateBehavior.OnCommit, 0, none,
                    true, true, "Minimum RBW", AttributeTag.AcpSpectrumMinimumRbwHz.ToString(), ModeFolder,
                    new DefaultStateChecker(), 100d, new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(1d, double.PositiveInfinity), new FrequencyFormatter(), true),
                AttributeFactory.CreateBooleanAttribute(AttributeAccess.ReadWrite, UpdateBehavior.OnCommit, 0, none,
                    true, true, "RBW Filter Compensation", AttributeTag.AcpRbwFilterCompensationModeEnabled.ToString(),
                    ModeFolder, new DefaultStateChecker(), false, true)
            };
        }
    }
}
