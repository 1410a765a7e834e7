/*
 * Each test builds one dictionary from the mode attributes, the measurement settings and the
 * results, keyed by tag, and drives `Measurement` through it. The tests cover default values and
 * refused values, enabling through auto switches and the measurement method, and results read from
 * an in-memory `AnalyzerSession` by selector string and identifier. They also cover the per-offset
 * result group, the trace's spectrum and absolute-power fetches, and the settings panel layout.
 * xUnit makes a new instance for each test, so each test starts from freshly created attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using Xunit;

namespace NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp.Tests
{
    /// <summary>
    /// One test a job, each through Measurement as the example host joins it.
    /// </summary>
    public class MeasurementTests
    {
        private readonly List<IDriverAttribute> mode = ModeAttributes.CreateModeAttributes().ToList();
        private readonly List<IDriverAttribute> settings = Measurement.CreateMeasurementAttributes().ToList();
        private readonly List<IDriverAttribute> results = Measurement.CreateMeasurementResults().ToList();
        private readonly Dictionary<string, IDriverAttribute> host;

        public MeasurementTests()
        {
            // `ToDictionary` throws if two attributes share a tag, so every test fails at
            // construction if a tag is duplicated across the three lists.
            host = mode.Concat(settings).Concat(results).ToDictionary(attribute => attribute.Tag);
        }

        /// <summary>
        /// Looks up by the enum member's name, so this only works where an attribute's `Tag` equals
        /// that name exactly.
        /// </summary>
        private IDriverAttribute this[AttributeTag tag] => host[tag.ToString()];

        [Fact]
        public void SettingsComeWithDefaultsAndKeepTheirValueWhenRefused()
        {
            Assert.Equal("5.636 kHz", this[AttributeTag.Rbw].ValueText);
            Assert.Equal("660 µs", this[AttributeTag.SweepTime].ValueText);
            Assert.Equal("10", this[AttributeTag.AveragingCount].ValueText);
            Assert.Equal("FFT Based", this[AttributeTag.RbwFilterType].ValueText);

            this[AttributeTag.Rbw].Value = 10000d;
            Assert.Equal("10 kHz", this[AttributeTag.Rbw].ValueText);
            // A refused value throws `ArgumentException` and leaves the earlier value in place, as
            // the next line checks: `Rbw` stays at 10000.
            Assert.Throws<ArgumentException>(() => this[AttributeTag.Rbw].Value = 0d);
            Assert.Equal(10000d, this[AttributeTag.Rbw].Value);
            Assert.Throws<ArgumentException>(() => this[AttributeTag.AveragingCount].Value = 0L);
            Assert.Equal(10L, this[AttributeTag.AveragingCount].Value);
            Assert.Throws<ArgumentException>(() => this[AttributeTag.AveragingType].Value = 5L);

            // A negative offset count is not refused: the test expects it to be stored as 0.
            this[AttributeTag.NumberOfOffsets].Value = -3L;
            Assert.Equal(0L, this[AttributeTag.NumberOfOffsets].Value);

            var enabled = this[AttributeTag.MeasurementEnabled];
            enabled.Value = false;
            var session = new AnalyzerSession();
            foreach (var setting in settings.Where(setting => setting.Access == AttributeAccess.ReadWrite))
            {
                session.SetValue(setting.SelectorString, setting.Identifier, Convert.ToDouble(setting.Value));
            }
            Assert.Equal(0d, session.GetValue(enabled.SelectorString, enabled.Identifier));
        }

        [Fact]
        public void DependentSettingsFollowTheirAutoSwitchesAndTheMethod()
        {
            // At the defaults both are expected to be disabled, and to become enabled once their
            // auto switches are set false.
            Assert.False(this[AttributeTag.Rbw].IsEnabled(host));
            Assert.False(this[AttributeTag.SweepTime].IsEnabled(host));
            this[AttributeTag.RbwAuto].Value = false;
            this[AttributeTag.SweepTimeAuto].Value = false;
            Assert.True(this[AttributeTag.Rbw].IsEnabled(host));
            Assert.True(this[AttributeTag.SweepTime].IsEnabled(host));

            // Maps a method code to the expected enabled state of the offset auto, the offset and
            // the FFT size. For example, at 1 only the auto is enabled, because the offset also
            // needs its auto switch off, and that switch is still at its default.
            var byMethod = new Dictionary<long, bool[]>
            {
                { 0L, new[] { false, false, false } },
                { 1L, new[] { true, false, false } },
                { 2L, new[] { false, false, true } },
            };
            foreach (var method in byMethod)
            {
                this[AttributeTag.MeasurementMethod].Value = method.Key;
                Assert.Equal(method.Value, new[]
                {
                    this[AttributeTag.IfOutputPowerOffsetAuto].IsEnabled(host),
                    this[AttributeTag.IfOutputPowerOffset].IsEnabled(host),
                    this[AttributeTag.SequentialFftSize].IsEnabled(host),
                });
            }

            // With method 1 and auto off, both the offset and the noise-correction offset are
            // expected to be enabled.
            this[AttributeTag.MeasurementMethod].Value = 1L;
            this[AttributeTag.IfOutputPowerOffsetAuto].Value = false;
            Assert.True(this[AttributeTag.IfOutputPowerOffset].IsEnabled(host));
            Assert.True(this[AttributeTag.IfOutputPowerOffsetForNoiseCorrection].IsEnabled(host));
        }

        [Fact]
        public void CarrierResultsReadTheirSelectorsAndFollowTheMeasurement()
        {
            var session = new AnalyzerSession();
            // Values are filed by selector string and identifier; each result reads back with its
            // own `SelectorString` and `Identifier`.
            session.SetValue("TDSCDMASignal0", 7344133, 1.28e6);
            session.SetValue("TDSCDMASignal0/TDSCDMAResult0", 7344166, -10.5);
            foreach (var result in results)
            {
                result.UpdateFromAnalyzer(session.GetValue(result.SelectorString, result.Identifier));
            }

            // The order follows `CreateMeasurementResults`. Frequencies show up to three
            // significant digits with units, so 1.28e6 becomes "1.28 MHz", while powers show two
            // decimals: -10.5 becomes "-10.50 dBm".
            Assert.Equal(new[] { "1.28 MHz", "-10.50 dBm" }, results.Select(result => result.ValueText));
            Assert.All(results, result => Assert.True(result.IsEnabled(host)));
            this[AttributeTag.MeasurementEnabled].Value = false;
            Assert.All(results, result => Assert.False(result.IsEnabled(host)));
        }

        [Fact]
        public void OffsetGroupReadsItsOffsetThroughBothSelectorKeys()
        {
            var session = new AnalyzerSession();
            // Group 1 reads settings at acpOffset1 and results at OffsetResult1. The last value is
            // filed under OffsetResult0, so the group's sixth attribute is expected to show empty
            // text.
            session.SetValue("TDSCDMASignal0/acpOffset1", 7344138, 3.2e6);
            session.SetValue("TDSCDMASignal0/acpOffset1", 7344142, 1.28e6);
            session.SetValue("TDSCDMASignal0/TDSCDMAResult0/OffsetResult1", 7344172, -62.1);
            session.SetValue("TDSCDMASignal0/TDSCDMAResult0/OffsetResult1", 7344173, -51.68);
            session.SetValue("TDSCDMASignal0/TDSCDMAResult0/OffsetResult1", 7344178, -61.75);
            session.SetValue("TDSCDMASignal0/TDSCDMAResult0/OffsetResult0", 7344179, -1);
            // Exactly one repeated collection is expected.
            var collection = Assert.Single(Measurement.CreateResultsCollections());
            var group = collection.CreateGroup(1).Attributes.ToList();
            foreach (var result in group)
            {
                result.UpdateFromAnalyzer(session.GetValue(result.SelectorString, result.Identifier));
            }

            // The relative power shows "dB" while the absolute powers show "dBm".
            Assert.Equal(new[] { "3.2 MHz", "1.28 MHz", "-62.10 dBm", "-51.68 dB", "-61.75 dBm", "" },
                group.Select(result => result.ValueText));
            Assert.True(group[0].IsEnabled(host));
            this[AttributeTag.MeasurementEnabled].Value = false;
            Assert.False(group[0].IsEnabled(host));
        }

        [Fact]
        public void TraceFetchesTheSpectrumAndOneAbsolutePowerTracePerOffset()
        {
            var session = new AnalyzerSession();
            // The spectrum sits at the result selector, and each offset's trace at the result
            // selector plus ACPOffset and its index.
            session.SetSpectrum("TDSCDMASignal0/TDSCDMAResult0", new[] { -30f, -20f });
            session.SetSpectrum("TDSCDMASignal0/TDSCDMAResult0/ACPOffset0", new[] { -50f });
            session.SetSpectrum("TDSCDMASignal0/TDSCDMAResult0/ACPOffset1", new[] { -60f });
            // With two offsets, the selector builder yields indexes 0 and 1, so two absolute-power
            // traces are fetched in that order.
            this[AttributeTag.NumberOfOffsets].Value = 2L;
            var trace = Assert.Single(Measurement.CreateMeasurementTraces(mode.Concat(settings), null, null));

            Assert.True(trace.IsAvailable);
            Assert.Equal(new[] { -30f, -20f }, trace.FetchSpectrum(session));
            Assert.Equal(new[] { new[] { -50f }, new[] { -60f } }, trace.FetchAbsolutePowers(session, host));
            // `AllTracesEnabled` is among the availability attributes, so setting it false makes
            // the trace unavailable.
            this[AttributeTag.AllTracesEnabled].Value = false;
            Assert.False(trace.IsAvailable);

            // Without the mode attributes, the lookup of the minimum RBW fails, and the exception
            // message names that tag.
            var error = Assert.Throws<KeyNotFoundException>(() => Measurement.CreateMeasurementTraces(settings, null, null));
            Assert.Contains(AttributeTag.AcpSpectrumMinimumRbwHz.ToString(), error.Message);
        }

        [Fact]
        public void PanelShowsTierOneControlsAndTheTierTwoGroups()
        {
            var builder = new SettingsPanelBuilder();
            var panel = Measurement.CreateSettingsPanel();
            var tier1 = panel.CreateTier1ViewModelAttributes(builder, host, null).ToList();
            Assert.Equal(new[] { "Sweep Time", "ACP", "Reference Level" }, tier1.Select(entry => entry.Label));
            // The first tier-1 entry is an auto composite: the value attribute then its auto
            // attribute, labelled by the value's display name.
            Assert.Equal(new[] { "SweepTime", "SweepTimeAuto" }, tier1[0].Attributes.Select(attribute => attribute.Tag));

            var item = Assert.Single(panel.CreateTierTwoListItems(builder, host, null));
            Assert.Equal("ACP", item.Key);
            var groups = item.CreateViewModelAttributes().ToList();
            Assert.Equal(new[] { "RBW", "Sweep Time", "Averaging", "FFT", "Advanced" }, groups.Select(group => group.Label));
            // Within each group, entries are joined by "/" and an entry's attributes by a space,
            // so "Rbw RbwAuto" is one composite entry. An empty string is a group with no entries.
            Assert.Equal(
                new[]
                {
                    "Rbw RbwAuto/AcpSpectrumMinimumRbwHz", "SweepTime SweepTimeAuto",
                    "AveragingEnabled/AveragingCount/AveragingType", "RbwFilterType", ""
                },
                groups.Select(group => string.Join("/", group.Children.Select(entry =>
                    string.Join(" ", entry.Attributes.Select(attribute => attribute.Tag))))));
        }
    }
}
