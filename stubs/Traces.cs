// Stand-in for the host framework's traces, markers, fetch operations and resource strings: the
// host program can't be had here and is not rebuilt. Only the members that src/, the example host
// and the tests call.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Common;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

namespace NationalInstruments.Common
{
    /// <summary>
    /// The host's markers; nothing here is called on them.
    /// </summary>
    public interface IMarkerCollection
    {
    }
}

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A trace that the host shows: available while its availability attributes are true.
    /// </summary>
    public interface ITrace
    {
        /// <summary>The label shown.</summary>
        string Label { get; }

        /// <summary>The key of the trace.</summary>
        string Tag { get; }

        /// <summary>Whether every attribute of the availability list is true.</summary>
        bool IsAvailable { get; }

        /// <summary>The spectrum, fetched from the analyzer session.</summary>
        float[] FetchSpectrum(AnalyzerSession session);

        /// <summary>One absolute-power trace for each offset that the host's attributes configure.</summary>
        IList<float[]> FetchAbsolutePowers(AnalyzerSession session, IDictionary<string, IDriverAttribute> attributes);
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>
    /// Makes the traces of the signal analysis measurements.
    /// </summary>
    public static class TraceFactory
    {
        /// <summary>
        /// The ACP trace: the spectrum and the absolute powers. The minimum RBW, the RBW filter
        /// compensation, the markers and the flags are taken and left.
        /// </summary>
        public static ITrace CreateAcpTrace(IDriverAttribute spectrum, IDriverAttribute absolutePowers,
            IDriverAttribute minimumRbw, IDriverAttribute rbwFilterCompensation,
            IEnumerable<IDriverAttribute> availability, bool markersEnabled, IMarkerCollection markers,
            int traceIndex, string label, string tag)
        {
            return new AcpTrace((SpectrumAttribute)spectrum, (SpectrumAttribute)absolutePowers, availability, label, tag);
        }

        private sealed class AcpTrace : ITrace
        {
            private readonly SpectrumAttribute spectrum;
            private readonly SpectrumAttribute absolutePowers;
            private readonly IEnumerable<IDriverAttribute> availability;

            internal AcpTrace(SpectrumAttribute spectrum, SpectrumAttribute absolutePowers,
                IEnumerable<IDriverAttribute> availability, string label, string tag)
            {
                this.spectrum = spectrum;
                this.absolutePowers = absolutePowers;
                this.availability = availability;
                Label = label;
                Tag = tag;
            }

            public string Label { get; }

            public string Tag { get; }

            public bool IsAvailable => availability.All(attribute => (bool)attribute.Value);

            public float[] FetchSpectrum(AnalyzerSession session) => spectrum.Fetch(session, spectrum.SelectorString);

            public IList<float[]> FetchAbsolutePowers(AnalyzerSession session,
                IDictionary<string, IDriverAttribute> attributes)
            {
                return absolutePowers.SelectorStringsBuilder.Build(attributes)
                    .Select(selectorString => absolutePowers.Fetch(session, selectorString)).ToList();
            }
        }
    }

    /// <summary>
    /// Tags of the mode's configuration.
    /// </summary>
    public static class ConfigurationLexicon
    {
        /// <summary>The tag of the ACP trace.</summary>
        public const string ACPTrace = "ACPTrace";
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn.Resources
{
    /// <summary>
    /// The mode's display strings.
    /// </summary>
    public static class Strings
    {
        /// <summary>The label of the ACP trace.</summary>
        public const string TraceLabel = "ACP Trace";

        /// <summary>The label of the ACP settings.</summary>
        public const string ACP = "ACP";
    }
}

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Reads a spectrum from the analyzer session at a selector string.
    /// </summary>
    public delegate float[] FetchSpectrumOperation(AnalyzerSession session, string selectorString);

    /// <summary>
    /// The mode's fetch operations.
    /// </summary>
    public static class StaticModeOperations
    {
        /// <summary>The ACP spectrum at the selector string.</summary>
        public static float[] FetchAcpSpectrum(AnalyzerSession session, string selectorString) =>
            session.GetSpectrum(selectorString);

        /// <summary>One offset's absolute-power trace at the selector string.</summary>
        public static float[] FetchACPAbsolutePowersTrace(AnalyzerSession session, string selectorString) =>
            session.GetSpectrum(selectorString);
    }

    /// <summary>
    /// Makes one selector string per offset: the selector plus the offset specifier and index.
    /// </summary>
    public class ACPTraceSelectorStringsBuilder
    {
        private readonly string offsetSpecifier;
        private readonly string numberOfOffsetsTag;
        private readonly Dictionary<string, int> selector;

        /// <summary>The offset specifier, the tag of the number of offsets and the selector.</summary>
        public ACPTraceSelectorStringsBuilder(string offsetSpecifier, string numberOfOffsetsTag,
            Dictionary<string, int> selector)
        {
            this.offsetSpecifier = offsetSpecifier;
            this.numberOfOffsetsTag = numberOfOffsetsTag;
            this.selector = selector;
        }

        /// <summary>One selector string for each index below the number of offsets.</summary>
        public IEnumerable<string> Build(IDictionary<string, IDriverAttribute> attributes)
        {
            string prefix = DriverAttribute.FormatSelector(selector) + "/" + offsetSpecifier;
            long count = (long)attributes[numberOfOffsetsTag].Value;
            for (long index = 0; index < count; index++)
            {
                yield return prefix + index;
            }
        }
    }

    /// <summary>
    /// A spectrum attribute: keeps its fetch operation and, for an array, its selector strings builder.
    /// </summary>
    internal sealed class SpectrumAttribute : DriverAttribute
    {
        internal SpectrumAttribute(AttributeAccess access, int identifier, Dictionary<string, int> selector,
            string displayName, string tag, string folder, IAttributeStateChecker stateChecker, Units units,
            FetchSpectrumOperation fetch, ACPTraceSelectorStringsBuilder selectorStringsBuilder)
            : base(access, identifier, selector, displayName, tag, folder, stateChecker, null, units, null, null)
        {
            Fetch = fetch;
            SelectorStringsBuilder = selectorStringsBuilder;
        }

        internal FetchSpectrumOperation Fetch { get; }

        internal ACPTraceSelectorStringsBuilder SelectorStringsBuilder { get; }
    }
}
