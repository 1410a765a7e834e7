/*
 * Assembles the single ACP trace of this measurement. It combines a spectrum attribute, an
 * absolute-power array attribute and attributes looked up by tag in the mode's attribute list.
 * Both created attributes use the same selector dictionary and a state checker keyed on the
 * measurement-enabled and all-traces-enabled tags. Those two tags also supply the trace's
 * availability attributes, so trace state and availability follow the same pair of settings.
 */
using System.Collections.Generic;
using NationalInstruments.Common;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp.Internal
{
    /// <summary>
    /// Class for creating TDSCDMA ACP measurement traces.
    /// </summary>
    internal sealed class MeasurementTraces
    {
        private const string SignalSpecifier = "TDSCDMASignal";
        private const string ResultSpecifier = "TDSCDMAResult";
        /// <summary>
        /// Used only by the absolute-power array's selector builder, together with the
        /// number-of-offsets tag.
        /// </summary>
        private const string OffsetSpecifier = "ACPOffset";

        private static readonly string MeasurementTraceEnabledTag = AttributeTag.AllTracesEnabled.ToString();
        private static readonly string MeasurementEnabledTag = AttributeTag.MeasurementEnabled.ToString();
        private static readonly string NumberOfOffsetsTag = AttributeTag.NumberOfOffsets.ToString();
        private static readonly string TraceLabel = Strings.TraceLabel;
        /// <summary>
        /// One shared instance with signal 0 and result 0, passed to both trace attributes and to
        /// the selector builder.
        /// </summary>
        private static readonly Dictionary<string, int> SelectorString = new Dictionary<string, int>() { { SignalSpecifier, 0 }, { ResultSpecifier, 0 } };

        /// <summary>
        /// Returns the measurement traces of this measurement
        /// </summary>
        public static IEnumerable<ITrace> CreateMeasurementTraces(IEnumerable<IDriverAttribute> modeAttributes,
            IEnumerable<IRepeatedAttributesCollection> modeAttributesCollections,
            IMarkerCollection modeMarkerCollection)
        {
            // Returns a one-element list. The minimum-RBW and RBW-filter-compensation attributes
            // are not created here; they are taken from modeAttributes by tag.
            return new List<ITrace>
            {
                TraceFactory.CreateAcpTrace(
                CreateSpectrumAttribute(),
                CreateAbsolutePowerAttribute(),
                AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.AcpSpectrumMinimumRbwHz.ToString()),
                AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.AcpRbwFilterCompensationModeEnabled.ToString()),
                CreateAttributeDeterminingTraceAvailability(modeAttributes),
                false,
                modeMarkerCollection,
                -1,
                TraceLabel,
                ConfigurationLexicon.ACPTrace) // tag
            };
        }

        /// <summary>
        /// Returns the 2 attributes that determines whether a trace is available or not.
        /// </summary>
        private static IEnumerable<IDriverAttribute> CreateAttributeDeterminingTraceAvailability(IEnumerable<IDriverAttribute> modeAttributes)
        {
            // Both entries come from modeAttributes and match the two tags that the
            // MeasurementTraceStateChecker on each created trace attribute is built with.
            return new List<IDriverAttribute>
            {
                 AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementEnabledTag),
                 AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementTraceEnabledTag)
            };
        }

        private static IDriverAttribute CreateSpectrumAttribute()
        {
            // The spectrum attribute reads its data through StaticModeOperations.FetchAcpSpectrum,
            // has an empty folder and is reported in dBm.
            return AttributeFactory.CreateFloatSpectrumAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                0,
                SelectorString,
                true,
                "ACP Trace",
                AttributeTag.AcpTrace.ToString(),
                string.Empty, // folder
                new MeasurementTraceStateChecker(MeasurementEnabledTag, MeasurementTraceEnabledTag),
                StaticModeOperations.FetchAcpSpectrum,
                new DefaultMetricUnitsChecker(Units.DecibelMilliwatts));
        }

        private static IDriverAttribute CreateAbsolutePowerAttribute()
        {
            // Array variant for the absolute powers of each offset. Besides the shared selector
            // dictionary it gets an ACPTraceSelectorStringsBuilder that combines that dictionary
            // with the offset specifier and the number-of-offsets tag, and it fetches through
            // FetchACPAbsolutePowersTrace.
            return AttributeFactory.CreateFloatSpectrumArrayAttribute(
                AttributeAccess.Output,
                UpdateBehavior.RequireExplicit,
                0,
                SelectorString,
                true,
                "ACP Absolute Power Trace",
                AttributeTag.AcpTraceAbsolutePowers.ToString(),
                string.Empty, // folder
                new MeasurementTraceStateChecker(MeasurementEnabledTag, MeasurementTraceEnabledTag),
                new ACPTraceSelectorStringsBuilder(OffsetSpecifier, NumberOfOffsetsTag, SelectorString),
                StaticModeOperations.FetchACPAbsolutePowersTrace,
                new DefaultMetricUnitsChecker(Units.DecibelMilliwatts));
        }
    }
}
