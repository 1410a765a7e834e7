// Stand-in for the analyzer session that the host reads: the instrument can't be had here and is
// not rebuilt. It keeps what the host writes and what a recorded acquisition file holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    /// <summary>
    /// Values by (selector string, identifier) and spectra by selector string. What was never
    /// recorded reads as NaN (a value) or empty (a spectrum).
    /// </summary>
    public sealed class AnalyzerSession
    {
        private readonly Dictionary<string, double> values = new Dictionary<string, double>();
        private readonly Dictionary<string, float[]> spectra = new Dictionary<string, float[]>();

        /// <summary>Records a value at the selector string and identifier.</summary>
        public void SetValue(string selectorString, int identifier, double value)
        {
            values[selectorString + "#" + identifier] = value;
        }

        /// <summary>The value at the selector string and identifier, or NaN.</summary>
        public double GetValue(string selectorString, int identifier)
        {
            return values.TryGetValue(selectorString + "#" + identifier, out double value) ? value : double.NaN;
        }

        /// <summary>Records a spectrum at the selector string.</summary>
        public void SetSpectrum(string selectorString, float[] spectrum)
        {
            spectra[selectorString] = spectrum;
        }

        /// <summary>The spectrum at the selector string, or an empty one.</summary>
        public float[] GetSpectrum(string selectorString)
        {
            return spectra.TryGetValue(selectorString, out float[] spectrum) ? spectrum : new float[0];
        }

        /// <summary>
        /// Loads a recorded acquisition, one entry a line: "selector identifier value" or
        /// "selector spectrum point point …". Blank lines and lines starting with '#' are passed over.
        /// </summary>
        public void Load(string path)
        {
            foreach (string line in File.ReadLines(path))
            {
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0 || fields[0].StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                if (fields[1] == "spectrum")
                {
                    SetSpectrum(fields[0], fields.Skip(2).Select(point => float.Parse(point, CultureInfo.InvariantCulture)).ToArray());
                }
                else
                {
                    SetValue(fields[0], int.Parse(fields[1], CultureInfo.InvariantCulture),
                        double.Parse(fields[2], CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
