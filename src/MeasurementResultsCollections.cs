/*
 * Builds the output attributes that hold ACP results for each offset. CreateResultsCollections
 * returns one repeated collection. Its count attribute is "Number of Offsets", its index attribute
 * is the repeating "Offset Index" enum, and CreateOffsetResultsInstance is passed in to build the
 * group for a given parent and index. Each group holds the six double result attributes made by
 * CreateOffsetResults. All of them sit in the "Offset" folder, all are checked against the
 * measurement-enabled tag, and each carries the group's index in its selector dictionary.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp.Internal
{
    /// <summary>
    /// This class is for aggregating all of the scalar attributes that have array results.
    /// </summary>
    internal static class MeasurementResultsCollections
    {
        /// <summary>
        /// Folder shared by the count attribute, the index attribute and every per-offset result
        /// attribute created here.
        /// </summary>
        public const string OffsetMeasurementFolder = "Offset";
        /// <summary>
        /// Computed once and given to every MeasurementResultStateChecker below, so each attribute
        /// in this file ties its state to the same measurement-enabled attribute.
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.MeasurementEnabled.ToString();

        public static IEnumerable<IRepeatedAttributesCollection> CreateResultsCollections()
        {
            // Only one collection is ever added, so the returned sequence has exactly one element.
            var repeatedAttributesCollection = new List<IRepeatedAttributesCollection>();

            // The factory gets three arguments in order. The first is the count attribute, whose
            // Range runs from 0 to int.MaxValue. The second is the "Offset Index" enum marked as
            // repeating, whose value map lists only 0 and 1 and whose default is 0. The third is
            // the group builder below, passed as a method group.
            repeatedAttributesCollection.Add(RepeatedAttributesCollectionFactory.CreateRepeatedAttributesCollection(
                AttributeFactory.CreateIntegerCoercibleAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                7344136,
                new Dictionary<string, int>() { { "TDSCDMASignal", 0 } },
                true, // forAcquistion
                true, // visible
                "Number of Offsets",
                AttributeTag.AcpOffsetResultNumberOfOffsets.ToString(),
                OffsetMeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                2,
                new DefaultMetricUnitsChecker(Units.None),
                new Range(0, int.MaxValue),
                true),
                AttributeFactory.CreateEnumAttribute(
                AttributeAccess.Output,
                UpdateBehavior.CacheInitiate,
                0,
                new Dictionary<string, int>() { { "TDSCDMASignal", 0 } },
                false, // forAcquisition
                true, // visible
                "Offset Index",
                AttributeTag.OffsetIndex.ToString(),
                OffsetMeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                new Dictionary<long, string>() { { 0, "0" }, { 1, "1" } },
                0L,
                true, // repeating
                false), // str based
                CreateOffsetResultsInstance));

            return repeatedAttributesCollection;
        }

        /// <summary>
        /// The parent argument is not used; the group depends only on index. For example, index 1
        /// gives six result attributes that each carry 1 in their offset selector entry.
        /// </summary>
        public static IRepeatedAttributeGroup CreateOffsetResultsInstance(IRepeatedAttributesCollection parent,
            int index)
        {
            var offsetResultAttributes = CreateOffsetResults(index);
            // An empty list with capacity 0, so an offset group has no nested repeated
            // collections.
            var childRepeatedAttributeCollections = new List<IRepeatedAttributesCollection>(0);
            return RepeatedAttributeGroupFactory.CreateRepeatedAttributeGroup(offsetResultAttributes,
                childRepeatedAttributeCollections);
        }

        /// <summary>
        /// Returns the six attributes in a fixed order: offset frequency, integration bandwidth,
        /// then lower absolute, lower relative, upper absolute and upper relative power. Each
        /// starts at NaN and has a range check from negative to positive infinity.
        /// </summary>
        private static List<IDriverAttribute> CreateOffsetResults(int index)
        {
            var offsetResultAttributes = new List<IDriverAttribute>();

            // The frequency and bandwidth selectors put the index under "acpOffset" next to the
            // signal entry, a different layout from the power attributes below. Both are in Hz and
            // use 3 digits with SmartMaximum3Digits formatting.
            offsetResultAttributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                7344138,
                new Dictionary<string, int>() { { "TDSCDMASignal", 0 }, { "acpOffset", index } },
                true, // forAcquistion
                true, // visible
                "Offset Frequency",
                AttributeTag.AcpOffsetResultFrequency.ToString(),
                OffsetMeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.Hertz),
                new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                3,
                DoubleFormattingMode.SmartMaximum3Digits,
                true));

            offsetResultAttributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                7344142,
                new Dictionary<string, int>() { { "TDSCDMASignal", 0 }, { "acpOffset", index } },
                true, // forAcquistion
                true, // visible
                "Offset Integration Bandwidth",
                AttributeTag.AcpOffsetResultIntegrationBandwidth.ToString(),
                OffsetMeasurementFolder,
                 new MeasurementResultStateChecker(MeasurementEnabledTag),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.Hertz),
                new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                3,
                DoubleFormattingMode.SmartMaximum3Digits,
                true));

            // Each of the four power attributes has three selector entries: signal 0, result 0 and
            // the index under "OffsetResult". Absolute powers are in dBm and relative powers in
            // dB, and all four use LogUnitsFormatter instead of a digit count.
            offsetResultAttributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                7344172,
                new Dictionary<string, int>() { { "TDSCDMASignal", 0 },
                    { "TDSCDMAResult", 0 }, { "OffsetResult", index } },
                true, // forAcquistion
                true, // visible
                "Lower Offset Absolute Power",
                AttributeTag.AcpOffsetResultLowerAbsolutePower.ToString(),
                OffsetMeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.DecibelMilliwatts),
                new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                new LogUnitsFormatter(),
                true));

            // Differs from the absolute attribute above only in its identifier, name and tag, and
            // in using dB instead of dBm.
            offsetResultAttributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                7344173,
                new Dictionary<string, int>() { { "TDSCDMASignal", 0 },
                    { "TDSCDMAResult", 0 }, { "OffsetResult", index } },
                true, // forAcquistion
                true, // visible
                "Lower Offset Relative Power",
                AttributeTag.AcpOffsetResultLowerRelativePower.ToString(),
                OffsetMeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.Decibels),
                new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                new LogUnitsFormatter(),
                true));

            // The upper-side pair mirrors the lower-side pair, each with its own identifier and
            // tag.
            offsetResultAttributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                7344178,
                new Dictionary<string, int>() { { "TDSCDMASignal", 0 },
                    { "TDSCDMAResult", 0 }, { "OffsetResult", index } },
                true, // forAcquistion
                true, // visible
                "Upper Offset Absolute Power",
                AttributeTag.AcpOffsetResultUpperAbsolutePower.ToString(),
                OffsetMeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.DecibelMilliwatts),
                new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                new LogUnitsFormatter(),
                true));

            offsetResultAttributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                7344179,
                new Dictionary<string, int>() { { "TDSCDMASignal", 0 },
                    { "TDSCDMAResult", 0 }, { "OffsetResult", index } },
                true, // forAcquistion
                true, // visible
                "Upper Offset Relative Power",
                AttributeTag.AcpOffsetResultUpperRelativePower.ToString(),
                OffsetMeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.Decibels),
                new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                new LogUnitsFormatter(),
                true));

            // A new list is built on every call, so each group gets its own list.
            return offsetResultAttributes;
        }
    }
}
