/*
 * Builds the read-only result attributes of the ACP measurement, each with a default of NaN and a
 * MeasurementResultStateChecker given the measurement-enabled tag, so results are tied to that
 * configuration attribute by tag name. A new list is created on each call, in the order of the Add
 * calls.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp.Internal
{
    internal sealed class MeasurementResults
    {
        private static readonly string MeasurementFolder = "ACP";
        /// <summary>
        /// Computed once when the class initializes and shared by every result checker created
        /// below.
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.MeasurementEnabled.ToString();

        public static IEnumerable<IDriverAttribute> CreateMeasurementResults()
        {
            List<IDriverAttribute> attributes = new List<IDriverAttribute>();

            // Reuses the identifier 7344133 from the configuration entry of the same name, but
            // with the ResultsCarrierIntegrationBandwidth tag and a true sixth argument.
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.OnCommit,
                    7344133,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 } },
                    true,
                    true,
                    "Carrier Integration Bandwidth",
                    AttributeTag.ResultsCarrierIntegrationBandwidth.ToString(),
                    MeasurementFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN,
                    new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new FrequencyFormatter(),
                    true));

            // The only entry whose dictionary also maps "TDSCDMAResult" to 0, alongside
            // "TDSCDMASignal".
            attributes.Add(
                AttributeFactory.CreateDoubleAttribute(
                    AttributeAccess.ReadOnly,
                    UpdateBehavior.OnCommit,
                    7344166,
                    new Dictionary<string, int> { { "TDSCDMASignal", 0 }, { "TDSCDMAResult", 0 } },
                    true,
                    true,
                    "Carrier Absolute Power",
                    AttributeTag.CarrierAbsolutePower.ToString(),
                    MeasurementFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN,
                    new DefaultMetricUnitsChecker(Units.DbmPower),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new LogUnitsFormatter(),
                    true));

            return attributes;
        }
    }
}
