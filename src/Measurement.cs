using System.Collections.Generic;
using NationalInstruments.Common;
using NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp.Internal;

namespace NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp
{
    /// <summary>
    /// The TD-SCDMA ACP measurement: the start that the host calls for its settings, results,
    /// traces and settings panel.
    /// </summary>
    public static class Measurement
    {
        /// <summary>
        /// The display name of the measurement enabled attribute and the key of the tier-2 item.
        /// </summary>
        public const string MeasurementName = "ACP";

        /// <summary>
        /// The identifier of the measurement enabled attribute; no other attribute here uses it.
        /// </summary>
        public const int MeasurementEnabledAttributeIdentifier = 7344128;

        /// <summary>
        /// The measurement's settings, new on every call.
        /// </summary>
        public static IEnumerable<IDriverAttribute> CreateMeasurementAttributes() =>
            MeasurementAttributes.CreateMeasurementAttributes();

        /// <summary>
        /// The carrier results.
        /// </summary>
        public static IEnumerable<IDriverAttribute> CreateMeasurementResults() =>
            MeasurementResults.CreateMeasurementResults();

        /// <summary>
        /// The per-offset results collections.
        /// </summary>
        public static IEnumerable<IRepeatedAttributesCollection> CreateResultsCollections() =>
            MeasurementResultsCollections.CreateResultsCollections();

        /// <summary>
        /// The ACP trace, given the mode's attributes, its collections and its markers.
        /// </summary>
        public static IEnumerable<ITrace> CreateMeasurementTraces(IEnumerable<IDriverAttribute> modeAttributes,
            IEnumerable<IRepeatedAttributesCollection> modeAttributesCollections, IMarkerCollection modeMarkerCollection) =>
            MeasurementTraces.CreateMeasurementTraces(modeAttributes, modeAttributesCollections, modeMarkerCollection);

        /// <summary>
        /// The settings panel.
        /// </summary>
        public static IMeasurementSettingsPanelMultipleMeasurements CreateSettingsPanel() => new SettingsPanel();
    }
}
