/*
 * Lays out the ACP settings panel in two tiers from attribute tags. Tier one is a flat list: the
 * sweep time composite control followed by one row per entry of Tier1Tags. Tier two is a single
 * list item for this measurement, whose contents come from a delegate. The delegate emits the
 * groups from the before-composite dictionary (which is empty), an RBW group, a Sweep Time group,
 * and then the Averaging, FFT and Advanced groups, all resolved against the attribute dictionary
 * the caller passes in.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Tdscdma.Acp.Internal
{
    /// <summary>
    /// Holds no instance state apart from static tag tables; each call builds new view-model lists
    /// from the dictionaries passed in.
    /// </summary>
    internal class SettingsPanel : IMeasurementSettingsPanelMultipleMeasurements
    {
        private const string RBWGroup = "RBW";
        private const string SweepTimeGroup = "Sweep Time";
        private const string AveragingGroup = "Averaging";
        private const string FFTTier2GroupLabel = "FFT";
        private const string AdvancedGroup = "Advanced";

        public SettingsPanel()
        {
        }

        #region Static Fields

        /// <summary>
        /// Jagged array where each inner array is one row. Every row here holds a single tag, and
        /// the rows are converted to strings one by one before being passed to the builder.
        /// </summary>
        private static readonly AttributeTag[][] Tier1Tags =
        {
            new AttributeTag[] { AttributeTag.AcpEnabledMeasurements },
            new AttributeTag[] { AttributeTag.MeasurementEnabled },
            new AttributeTag[] { AttributeTag.AcpCarrierFilterSmearingMode },
            new AttributeTag[] { AttributeTag.AcpChannelBandwidth },
            new AttributeTag[] { AttributeTag.AcpNeighborCarrierSpacing },
            new AttributeTag[] { AttributeTag.AcpSpectrumFrequencySpan },
            new AttributeTag[] { AttributeTag.ReferenceLevel },
        };

        private static readonly AttributeTag[] Tier2NoGroupAttributeTags =
        {
        };

        /// <summary>
        /// Each tuple pairs a value tag with the tag of its auto switch, and the list goes to
        /// CreateAutoCompositeViewModelAttributes. RBW has one such pair.
        /// </summary>
        private static readonly List<(string, string)> Tier2RBWTagsWithAutoSwitch =
           new List<(string, string)>
           {
               (AttributeTag.Rbw.ToString(), AttributeTag.RbwAuto.ToString()),

           };

        /// <summary>
        /// The same sweep time pair list is used in both tiers, so changing it changes tier one and
        /// the tier-two Sweep Time group together.
        /// </summary>
        private static readonly List<(string, string)> SweepTimeTagsWithAutoSwitch =
            new List<(string, string)>
            {
                (AttributeTag.SweepTime.ToString(), AttributeTag.SweepTimeAuto.ToString()),

            };

        private static readonly AttributeTag[] Tier2AveragingAttributeTags =
        {
            AttributeTag.AveragingEnabled,
            AttributeTag.AveragingCount,
            AttributeTag.AveragingType,
        };

        private static readonly AttributeTag[] Tier2FFTAttributeTags =
        {
            AttributeTag.AcpWindow,
            AttributeTag.RbwFilterType,
        };

        private static readonly AttributeTag[] Tier2AdvancedTags =
{
            AttributeTag.AcpSweepMode,
            AttributeTag.AcpRbwFilterAutoBandwidth,
            AttributeTag.AcpSpectrumRbwSamplesPerSweepMode,
            AttributeTag.AcpSpectrumNumberOfSamplesPerSweep,
            AttributeTag.AcpSpectrumRbwSweepTimeScaleFactor
        };

        /// <summary>
        /// Empty, so no groups are requested from it. Any group added here would be requested ahead
        /// of the RBW group.
        /// </summary>
        private static readonly Dictionary<string, IList<string>> Tier2TagsByGroupBeforeAutoCompositControls =
             new Dictionary<string, IList<string>>()
             {};

        /// <summary>
        /// Each tag array is converted to strings when the type is initialized. The group labels
        /// are the keys, and the groups are Averaging, FFT and Advanced.
        /// </summary>
        private static readonly Dictionary<string, IList<string>> Tier2TagsByGroupAfterAutoCompositControls =
            new Dictionary<string, IList<string>>()
            {
                 {AveragingGroup,
                    Tier2AveragingAttributeTags.Select(x => x.ToString()).ToList()},
                 {FFTTier2GroupLabel,
                    Tier2FFTAttributeTags.Select(x => x.ToString()).ToList()},
                 { AdvancedGroup,
                    Tier2AdvancedTags.Select(x => x.ToString()).ToList()},
            };

        #endregion

        public IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            var columnViewModelAttributes = new List<IViewModelAttribute>();
            // The composite sweep time control is added ahead of the plain tier-1 rows.
            columnViewModelAttributes.AddRange(tierOneSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, SweepTimeTagsWithAutoSwitch));
            // Tier1Tags becomes a nested string sequence with one inner sequence per row, placed
            // after the sweep time control.
            columnViewModelAttributes.AddRange(tierOneSettingsPanelBuilder.CreateViewModelAttributesFromTags(Tier1Tags.Select(row => row.Select(column => column.ToString())), attributeDictionary));
            return columnViewModelAttributes;
        }

        public IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            // Because this is a delegate, the tier-two view models are created only when it is
            // invoked, and created anew on each invocation.
            ViewModelAttributeListCreatorDelegate viewModelAttributesDelegate = () =>
            {
                var columnViewModelAttributes = new List<IViewModelAttribute>();

                columnViewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupViewModelAttributes(attributeDictionary, Tier2TagsByGroupBeforeAutoCompositControls));

                var rbwAttributes = new List<IViewModelAttribute>();
                // The RBW group is the RBW auto composite followed by the minimum RBW attribute,
                // both passed to CreateGroupWithAttributes under the "RBW" label.
                rbwAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, Tier2RBWTagsWithAutoSwitch));
                rbwAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(EnumerableHelper.ToEnumerable(AttributeTag.AcpSpectrumMinimumRbwHz.ToString()), attributeDictionary)); // min rbw
                columnViewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(RBWGroup, rbwAttributes));

                // The sweep time composite is requested again from the tier-two builder for its
                // own group.
                var sweepTimeAttributes = tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, SweepTimeTagsWithAutoSwitch);
                columnViewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(SweepTimeGroup, sweepTimeAttributes));

                // The remaining groups come last, after the RBW and Sweep Time groups.
                columnViewModelAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupViewModelAttributes(attributeDictionary, Tier2TagsByGroupAfterAutoCompositControls));
                return columnViewModelAttributes;
            };

            // Returns a single tier-two item named with the ACP resource string and
            // Measurement.MeasurementName, which carries the delegate above.
            return new[]
            {
                InstrumentPanelsTierTwoListItemFactory.CreateInstrumentPanelsTierTwoListItem(
                    NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings.ACP,
                    Measurement.MeasurementName,
                    viewModelAttributesDelegate),
            };
        }
    }
}
