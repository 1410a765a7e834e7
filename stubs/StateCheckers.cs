// Stand-in for the host framework's attribute tags and state checkers: the host program can't be
// had here and is not rebuilt. Only the names and members that src/ and the example host use.
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>
    /// The keys under which the host files attributes, by their names.
    /// </summary>
    public enum AttributeTag
    {
        AcpCarrierFilterSmearingMode,
        AcpChannelBandwidth,
        AcpEnabledMeasurements,
        AcpNeighborCarrierSpacing,
        AcpOffsetResultFrequency,
        AcpOffsetResultIntegrationBandwidth,
        AcpOffsetResultLowerAbsolutePower,
        AcpOffsetResultLowerRelativePower,
        AcpOffsetResultNumberOfOffsets,
        AcpOffsetResultUpperAbsolutePower,
        AcpOffsetResultUpperRelativePower,
        AcpRbwFilterAutoBandwidth,
        AcpRbwFilterCompensationModeEnabled,
        AcpSpectrumFrequencySpan,
        AcpSpectrumMinimumRbwHz,
        AcpSpectrumNumberOfSamplesPerSweep,
        AcpSpectrumRbwSamplesPerSweepMode,
        AcpSpectrumRbwSweepTimeScaleFactor,
        AcpSweepMode,
        AcpTrace,
        AcpTraceAbsolutePowers,
        AcpWindow,
        AllTracesEnabled,
        AveragingCount,
        AveragingEnabled,
        AveragingType,
        CarrierAbsolutePower,
        CarrierIntegrationBandwidth,
        FftOverlap,
        FftOverlapMode,
        IfOutputPowerOffset,
        IfOutputPowerOffsetAuto,
        IfOutputPowerOffsetForNoiseCorrection,
        MeasurementEnabled,
        MeasurementMethod,
        NoiseCompensationEnabled,
        NumberOfAnalysisThreads,
        NumberOfOffsets,
        OffsetIndex,
        Rbw,
        RbwAuto,
        RbwFilterType,
        ReferenceLevel,
        ResultsCarrierIntegrationBandwidth,
        SequentialFftSize,
        SweepTime,
        SweepTimeAuto
    }

    /// <summary>
    /// Base of the state checkers that read other attributes by tag.
    /// </summary>
    public abstract class TagStateChecker : IAttributeStateChecker
    {
        /// <inheritdoc/>
        public abstract bool IsEnabled(IDictionary<string, IDriverAttribute> attributes);

        /// <summary>Whether the boolean attribute under the tag is true.</summary>
        protected static bool IsTrue(IDictionary<string, IDriverAttribute> attributes, string tag) =>
            (bool)attributes[tag].Value;

        /// <summary>Whether the measurement method under the tag is the given code.</summary>
        protected static bool MethodIs(IDictionary<string, IDriverAttribute> attributes, string tag, long method) =>
            (long)attributes[tag].Value == method;
    }

    /// <summary>
    /// Enabled while its auto attribute is false.
    /// </summary>
    public abstract class AutoSwitchStateChecker : TagStateChecker
    {
        private readonly string autoTag;

        /// <summary>The tag of the auto attribute.</summary>
        protected AutoSwitchStateChecker(string autoTag)
        {
            this.autoTag = autoTag;
        }

        /// <inheritdoc/>
        public override bool IsEnabled(IDictionary<string, IDriverAttribute> attributes) => !IsTrue(attributes, autoTag);
    }

    /// <summary>
    /// RBW: enabled while auto RBW is false.
    /// </summary>
    public class RBWStateChecker : AutoSwitchStateChecker
    {
        /// <summary>The tag of auto RBW.</summary>
        public RBWStateChecker(string autoTag) : base(autoTag)
        {
        }
    }

    /// <summary>
    /// Sweep time: enabled while auto sweep time is false.
    /// </summary>
    public class SweepTimeStateChecker : AutoSwitchStateChecker
    {
        /// <summary>The tag of auto sweep time.</summary>
        public SweepTimeStateChecker(string autoTag) : base(autoTag)
        {
        }
    }

    /// <summary>
    /// Noise compensation: always enabled.
    /// </summary>
    public class NoiseCompensationStateChecker : DefaultStateChecker
    {
    }

    /// <summary>
    /// IF output power offset auto: enabled while the measurement method is 1 (Dynamic Range).
    /// </summary>
    public class IFOutputPowerOffsetAutoStateChecker : TagStateChecker
    {
        private readonly string methodTag;

        /// <summary>The tag of the measurement method.</summary>
        public IFOutputPowerOffsetAutoStateChecker(string methodTag)
        {
            this.methodTag = methodTag;
        }

        /// <inheritdoc/>
        public override bool IsEnabled(IDictionary<string, IDriverAttribute> attributes) =>
            MethodIs(attributes, methodTag, 1L);
    }

    /// <summary>
    /// IF output power offsets: enabled while the method is 1 (Dynamic Range) and auto is false.
    /// </summary>
    public class IFOutputPowerOffsetStateChecker : TagStateChecker
    {
        private readonly string methodTag;
        private readonly string autoTag;

        /// <summary>The tags of the measurement method and of the offset auto.</summary>
        public IFOutputPowerOffsetStateChecker(string methodTag, string autoTag)
        {
            this.methodTag = methodTag;
            this.autoTag = autoTag;
        }

        /// <inheritdoc/>
        public override bool IsEnabled(IDictionary<string, IDriverAttribute> attributes) =>
            MethodIs(attributes, methodTag, 1L) && !IsTrue(attributes, autoTag);
    }

    /// <summary>
    /// Sequential FFT size: enabled while the measurement method is 2 (Sequential FFT).
    /// </summary>
    public class SequentialFFTSizeStateChecker : TagStateChecker
    {
        private readonly string methodTag;

        /// <summary>The tag of the measurement method.</summary>
        public SequentialFFTSizeStateChecker(string methodTag)
        {
            this.methodTag = methodTag;
        }

        /// <inheritdoc/>
        public override bool IsEnabled(IDictionary<string, IDriverAttribute> attributes) =>
            MethodIs(attributes, methodTag, 2L);
    }

    /// <summary>
    /// Results: enabled while the measurement is enabled.
    /// </summary>
    public class MeasurementResultStateChecker : TagStateChecker
    {
        private readonly string enabledTag;

        /// <summary>The tag of the measurement enabled attribute.</summary>
        public MeasurementResultStateChecker(string enabledTag)
        {
            this.enabledTag = enabledTag;
        }

        /// <inheritdoc/>
        public override bool IsEnabled(IDictionary<string, IDriverAttribute> attributes) =>
            IsTrue(attributes, enabledTag);
    }

    /// <summary>
    /// Traces: enabled while the measurement and its traces are enabled.
    /// </summary>
    public class MeasurementTraceStateChecker : TagStateChecker
    {
        private readonly string enabledTag;
        private readonly string traceTag;

        /// <summary>The tags of the measurement enabled and the traces enabled attributes.</summary>
        public MeasurementTraceStateChecker(string enabledTag, string traceTag)
        {
            this.enabledTag = enabledTag;
            this.traceTag = traceTag;
        }

        /// <inheritdoc/>
        public override bool IsEnabled(IDictionary<string, IDriverAttribute> attributes) =>
            IsTrue(attributes, enabledTag) && IsTrue(attributes, traceTag);
    }
}
