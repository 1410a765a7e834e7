/*
 * Builds a fresh list of driver attribute descriptions for an ACP measurement on a
 * "TDSCDMASignal", each made through AttributeFactory with an access mode, a numeric identifier, a
 * display name, a tag string, the "ACP" folder, a state checker, a default value and, where
 * relevant, units, a range and a formatter. Entries are linked only through tag strings: several
 * state checkers are given the tag of another entry (RBW gets Auto RBW, Sweep Time gets Auto Sweep
 * Time, the IF offset and sequential FFT entries get Measurement Method). Nothing is cached, so
 * each call creates new attribute objects, and the list keeps the order of the Add calls.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp.Internal
{
    internal static class MeasurementAttributes
    {
        /// <summary>
        /// Every entry below goes in this folder; MeasurementResults declares its own field with
        /// the same value instead of sharing this constant.
        /// </summary>
        private const string MeasurementFolder = "ACP";

        /// <summary>
        /// Returns the List itself typed as IEnumerable, so a caller that casts it back can still
        /// change it; a new list is built on every call.
        /// </summary>
        public static IEnumerable<IDriverAttribute> CreateMeasurementAttributes()
        {
            // Each entry gets its own new Dictionary mapping "TDSCDMASignal" to 0 rather than
            // sharing one instance across entries.
            List<IDriverAttribute> attributes = new List<IDriverAttribute>();

            // Unlike the other entries, this one takes its identifier and display name from
            // Measurement members rather than a numeric literal, and passes the same identifier
            // for two parameters.
            attributes.Add(
                AttributeFactory.CreateMeasurementEnabledAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    Measurement.MeasurementEnabledAttributeIdentifier,
                    Measurement.MeasurementEnabledAttributeIdentifier,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    Measurement.MeasurementName,
                    AttributeTag.MeasurementEnabled.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    true));

            // Uses the coercible integer factory with a plain Range(0, int.MaxValue) instead of a
            // DefaultIntegerRangeChecker, so zero offsets lies inside the range; the default is 1.
            attributes.Add(
                AttributeFactory.CreateIntegerCoercibleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344136,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Number of Offsets",
                    AttributeTag.NumberOfOffsets.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    1L,
                    new DefaultMetricUnitsChecker(Units.None),
                    new Range(0L, int.MaxValue),
                    true));

            // Read-only, with a default of 1.28e6 Hz and a range checker open at both ends;
            // MeasurementResults reuses the identifier 7344133 under the
            // ResultsCarrierIntegrationBandwidth tag.
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.OnCommit,
                    7344133,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Carrier Integration Bandwidth",
                    AttributeTag.CarrierIntegrationBandwidth.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    1.28e6,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new FrequencyFormatter(),
                    true));

            // Defaults to true; the RBW entry below receives this entry's tag string for its state
            // checker, so the two tags must stay equal for the link to hold.
            attributes.Add(
                AttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344155,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Auto RBW",
                    AttributeTag.RbwAuto.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    true,
                    true));

            // RBWStateChecker is built with the Auto RBW tag, tying this entry's state to that
            // attribute by tag name; the default is 5636 Hz and the range checker's lower bound is
            // 1 Hz.
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344156,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "RBW",
                    AttributeTag.Rbw.ToString(),
                    MeasurementFolder,
                    new RBWStateChecker(AttributeTag.RbwAuto.ToString()),
                    5636d,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(1d, double.PositiveInfinity),
                    new FrequencyFormatter(),
                    true));

            // Only keys 0 to 2 are mapped; the default 0L resolves to "FFT Based".
            attributes.Add(
                AttributeFactory.CreateEnumAttribute<long>(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344157,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "RBW Filter Type",
                    AttributeTag.RbwFilterType.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    new Dictionary<long, string>
                    {
                        { 0L, "FFT Based" },
                        { 1L, "Gaussian" },
                        { 2L, "Flat" }
                    },
                    0L,
                    true,
                    false));

            // Defaults to true; Sweep Time below takes this tag for its state checker.
            attributes.Add(
                AttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344158,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Auto Sweep Time",
                    AttributeTag.SweepTimeAuto.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    true,
                    true));

            // Default 0.00066 s, which is 660 µs; the range checker's lower bound is 0, so a zero
            // sweep time lies in range, and SweepTimeStateChecker links this entry to Auto Sweep
            // Time by tag.
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344159,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Sweep Time",
                    AttributeTag.SweepTime.ToString(),
                    MeasurementFolder,
                    new SweepTimeStateChecker(AttributeTag.SweepTimeAuto.ToString()),
                    0.00066,
                    new DefaultMetricUnitsChecker(Units.Second),
                    new DefaultDoubleRangeChecker(0d, double.PositiveInfinity),
                    new SecondsFormatter(),
                    true));

            // Three later checkers take this tag: IF Output Power Offset Auto, both IF offsets,
            // and Sequential FFT Size; the default 0L maps to "Normal", and key 2 is "Sequential
            // FFT".
            attributes.Add(
                AttributeFactory.CreateEnumAttribute<long>(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344146,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Measurement Method",
                    AttributeTag.MeasurementMethod.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    new Dictionary<long, string>
                    {
                        { 0L, "Normal" },
                        { 1L, "Dynamic Range" },
                        { 2L, "Sequential FFT" }
                    },
                    0L,
                    true,
                    false));

            // Defaults to false; its NoiseCompensationStateChecker is built without any tag
            // argument, unlike the other dependent checkers here.
            attributes.Add(
                AttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344160,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Noise Compensation Enabled",
                    AttributeTag.NoiseCompensationEnabled.ToString(),
                    MeasurementFolder,
                    new NoiseCompensationStateChecker(),
                    false,
                    true));

            // Defaults to false; no other entry's checker is given this tag, including Averaging
            // Count and Averaging Type.
            attributes.Add(
                AttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344150,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Averaging Enabled",
                    AttributeTag.AveragingEnabled.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    false,
                    true));

            // Default 10, with a range checker bounded from 1 to int.MaxValue, so a count of 0
            // lies outside the range.
            attributes.Add(
                AttributeFactory.CreateIntegerAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344149,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Averaging Count",
                    AttributeTag.AveragingCount.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    10L,
                    new DefaultMetricUnitsChecker(Units.None),
                    new DefaultIntegerRangeChecker(1L, int.MaxValue),
                    true));

            // Five mapped values, keys 0 to 4; the default 0L maps to "RMS".
            attributes.Add(
                AttributeFactory.CreateEnumAttribute<long>(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344152,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Averaging Type",
                    AttributeTag.AveragingType.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    new Dictionary<long, string>
                    {
                        { 0L, "RMS" },
                        { 1L, "Log" },
                        { 2L, "Scalar" },
                        { 3L, "Max" },
                        { 4L, "Min" }
                    },
                    0L,
                    true,
                    false));

            // Defaults to true; its checker takes the Measurement Method tag, and both IF offset
            // entries below take this tag as their second checker argument.
            attributes.Add(
                AttributeFactory.CreateBooleanEnumAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344180,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "IF Output Power Offset Auto",
                    AttributeTag.IfOutputPowerOffsetAuto.ToString(),
                    MeasurementFolder,
                    new IFOutputPowerOffsetAutoStateChecker(AttributeTag.MeasurementMethod.ToString()),
                    true,
                    true));

            // The display name says "Near" but the tag is IfOutputPowerOffsetForNoiseCorrection;
            // the checker is given the Measurement Method and IF Output Power Offset Auto tags in
            // that order, and the default is 10 in PSD log-scale units with no bounds.
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344181,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Near IF Output Power Offset",
                    AttributeTag.IfOutputPowerOffsetForNoiseCorrection.ToString(),
                    MeasurementFolder,
                    new IFOutputPowerOffsetStateChecker(
                        AttributeTag.MeasurementMethod.ToString(),
                        AttributeTag.IfOutputPowerOffsetAuto.ToString()),
                    10d,
                    new DefaultMetricUnitsChecker(Units.PsdPowerLogScale),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new LogUnitsFormatter(),
                    true));

            // Paired with the entry above through the same two checker tags; the tag here is
            // IfOutputPowerOffset, the display name says "Far", and the default is 20.
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344182,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Far IF Output Power Offset",
                    AttributeTag.IfOutputPowerOffset.ToString(),
                    MeasurementFolder,
                    new IFOutputPowerOffsetStateChecker(
                        AttributeTag.MeasurementMethod.ToString(),
                        AttributeTag.IfOutputPowerOffsetAuto.ToString()),
                    20d,
                    new DefaultMetricUnitsChecker(Units.PsdPowerLogScale),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new LogUnitsFormatter(),
                    true));

            // Default 512, with a range checker lower bound of 16; its
            // SequentialFFTSizeStateChecker gets only the Measurement Method tag.
            attributes.Add(
                AttributeFactory.CreateIntegerAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344184,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Sequential FFT Size",
                    AttributeTag.SequentialFftSize.ToString(),
                    MeasurementFolder,
                    new SequentialFFTSizeStateChecker(
                        AttributeTag.MeasurementMethod.ToString()),
                    512L,
                    new DefaultMetricUnitsChecker(Units.None),
                    new DefaultIntegerRangeChecker(16L, int.MaxValue),
                    true));

            // Two mapped values; the default 0L maps to "Disabled".
            attributes.Add(
                AttributeFactory.CreateEnumAttribute<long>(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344185,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "FFT Overlap Mode",
                    AttributeTag.FftOverlapMode.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    new Dictionary<long, string>
                    {
                        { 0L, "Disabled" },
                        { 1L, "Automatic" }
                    },
                    0L,
                    true,
                    false));

            // Read-only and bounded to 0 through 100 percent with a default of 0; its checker is
            // the default one and takes no tag, so nothing here links it to FFT Overlap Mode.
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.OnCommit,
                    7344186,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "FFT Overlap",
                    AttributeTag.FftOverlap.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    0d,
                    new DefaultMetricUnitsChecker(Units.Percent),
                    new DefaultDoubleRangeChecker(0d, 100d),
                    new PercentageFormatter(),
                    true));

            // Built with CreateBooleanAttribute rather than the boolean enum factory used for the
            // other on/off entries; the default is true.
            attributes.Add(
                AttributeFactory.CreateBooleanAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344161,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "All Traces Enabled",
                    AttributeTag.AllTracesEnabled.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    true,
                    true));

            // Default 1 thread; the range checker bounds it from 1 to 10.
            attributes.Add(
                AttributeFactory.CreateIntegerAttribute(
                    AttributeAccess.ReadWrite,
                    UpdateBehavior.OnCommit,
                    7344148,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    false,
                    "Number of Analysis Threads",
                    AttributeTag.NumberOfAnalysisThreads.ToString(),
                    MeasurementFolder,
                    new DefaultStateChecker(),
                    1L,
                    new DefaultMetricUnitsChecker(Units.None),
                    new DefaultIntegerRangeChecker(1L, 10L),
                    true));

            return attributes;
        }
    }
}
