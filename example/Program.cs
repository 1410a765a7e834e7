/*
 * Runs the TD-SCDMA ACP measurement against a recorded acquisition file from the command line.
 * Mode attributes, settings and results are merged into one dictionary keyed by tag. That
 * dictionary serves the Tag=value arguments, the settings panel printout and every enabled check.
 * Each ReadWrite setting is written into the session before the file is loaded. The carrier and
 * per-offset results are then read back, followed by the spectrum and absolute power peaks of each
 * trace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp.Example
{
    /// <summary>
    /// A short console host: applies settings, prints the panel, commits, then prints the results
    /// and the ACP trace of a recorded acquisition.
    /// Usage: ExampleHost ACQUISITION_FILE [Tag=value …]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: ExampleHost ACQUISITION_FILE [Tag=value ...]");
                // Exit code 2 marks a usage error; a completed run returns 0.
                return 2;
            }

            var modeAttributes = ModeAttributes.CreateModeAttributes().ToList();
            var settings = Measurement.CreateMeasurementAttributes().ToList();
            var results = Measurement.CreateMeasurementResults().ToList();
            var collections = Measurement.CreateResultsCollections().ToList();
            // ToDictionary throws on a duplicate tag. Collection attributes are left out, so
            // per-offset results cannot be set by tag.
            var attributes = modeAttributes.Concat(settings).Concat(results).ToDictionary(attribute => attribute.Tag);

            foreach (string setting in args.Skip(1))
            {
                // A count of 2 keeps any later '=' in the value, so "A=b=c" gives "A" and "b=c".
                // An argument with no '=' leaves parts[1] out of range, and that error is reported
                // as refused.
                string[] parts = setting.Split(new[] { '=' }, 2);
                try
                {
                    IDriverAttribute attribute = attributes[parts[0]];
                    // The text is converted to the current value's type, and the setter then
                    // checks it. For example, "AcpSpectrumMinimumRbwHz=0.5" becomes 0.5, which the
                    // minimum of 1 refuses. A ReadOnly or Output attribute throws instead.
                    attribute.Value = Convert.ChangeType(parts[1], attribute.Value.GetType(), CultureInfo.InvariantCulture);
                }
                catch (Exception error)
                {
                    Console.WriteLine($"Refused {parts[0]}: {error.Message}");
                }
            }

            var builder = new SettingsPanelBuilder();
            var panel = Measurement.CreateSettingsPanel();
            // Starts empty and is passed to both tiers so they share the collections they create.
            var collectionDictionary = new Dictionary<string, IRepeatedAttributesCollection>();
            Console.WriteLine("Tier 1:");
            PrintEntries(panel.CreateTier1ViewModelAttributes(builder, attributes, collectionDictionary), attributes, "  ");
            foreach (var item in panel.CreateTierTwoListItems(builder, attributes, collectionDictionary))
            {
                Console.WriteLine($"Tier 2 {item.Label} ({item.Key}):");
                PrintEntries(item.CreateViewModelAttributes(), attributes, "  ");
            }

            var session = new AnalyzerSession();
            foreach (var setting in settings.Where(attribute => attribute.Access == AttributeAccess.ReadWrite))
            {
                // Only user-writable settings are sent; a bool converts to 1 or 0.
                session.SetValue(setting.SelectorString, setting.Identifier, Convert.ToDouble(setting.Value, CultureInfo.InvariantCulture));
            }

            // Loading after the writes lets the file replace any value at the same selector and
            // identifier.
            session.Load(args[0]);

            string measurementEnabled = AttributeTag.MeasurementEnabled.ToString();
            // This is the user's setting in the local attribute, not a value read from the
            // session.
            if ((bool)attributes[measurementEnabled].Value)
            {
                Console.WriteLine("Carrier results:");
                PrintResults(results, session, attributes);
                foreach (var collection in collections)
                {
                    // The count is refreshed from the session first, so the loop runs once per
                    // recorded offset. The long cast unboxes, so the count attribute must hold a
                    // long.
                    collection.CountAttribute.UpdateFromAnalyzer(session.GetValue(collection.CountAttribute.SelectorString, collection.CountAttribute.Identifier));
                    for (int index = 0; index < (long)collection.CountAttribute.Value; index++)
                    {
                        Console.WriteLine($"Offset {index} results:");
                        PrintResults(collection.CreateGroup(index).Attributes, session, attributes);
                    }
                }
            }
            else
            {
                Console.WriteLine("Results: the measurement is disabled.");
            }

            // Traces see the mode attributes and settings, but not the results, and get no marker
            // collection.
            foreach (var trace in Measurement.CreateMeasurementTraces(modeAttributes.Concat(settings), collections, null))
            {
                Console.WriteLine($"Trace {trace.Label} ({trace.Tag}):");
                if (!trace.IsAvailable)
                {
                    Console.WriteLine("  not available");
                    continue;
                }

                PrintTrace("Spectrum", trace.FetchSpectrum(session));
                // One array per offset, indexed in offset order.
                var absolutePowers = trace.FetchAbsolutePowers(session, attributes);
                for (int offset = 0; offset < absolutePowers.Count; offset++)
                {
                    PrintTrace($"Offset {offset} absolute power", absolutePowers[offset]);
                }
            }

            return 0;
        }

        private static void PrintEntries(IEnumerable<IViewModelAttribute> entries,
            Dictionary<string, IDriverAttribute> attributes, string indent)
        {
            foreach (var entry in entries)
            {
                Console.WriteLine(indent + entry.Label + ":" + string.Join(" |",
                    entry.Attributes.Select(attribute => " " + Describe(attribute, attributes))));
                // Children print recursively, two spaces deeper than their parent.
                PrintEntries(entry.Children, attributes, indent + "  ");
            }
        }

        private static void PrintResults(IEnumerable<IDriverAttribute> results, AnalyzerSession session,
            Dictionary<string, IDriverAttribute> attributes)
        {
            foreach (var result in results)
            {
                result.UpdateFromAnalyzer(session.GetValue(result.SelectorString, result.Identifier));
                Console.WriteLine("  " + Describe(result, attributes));
            }
        }

        private static string Describe(IDriverAttribute attribute, Dictionary<string, IDriverAttribute> attributes)
        {
            // ValueText is empty for a NaN double, so an unrecorded result prints as "Name =
            // (enabled)".
            return $"{attribute.DisplayName} = {attribute.ValueText} ({(attribute.IsEnabled(attributes) ? "enabled" : "disabled")})";
        }

        private static void PrintTrace(string name, float[] points)
        {
            // Max throws on an empty sequence, hence the length check. For points {-3.5, -1.25}
            // this gives "peak -1.25 dBm".
            string peak = points.Length == 0 ? "none" : points.Max().ToString("F2", CultureInfo.InvariantCulture) + " dBm";
            Console.WriteLine($"  {name}: {points.Length} points, peak {peak}");
        }
    }
}
