// Stand-in for the host framework's settings panel: the host program can't be had here and is not
// rebuilt. Only the members that src/, the example host and the tests call.
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments
{
    /// <summary>
    /// Helpers for sequences.
    /// </summary>
    public static class EnumerableHelper
    {
        /// <summary>A sequence of the one item.</summary>
        public static IEnumerable<T> ToEnumerable<T>(T item)
        {
            return new[] { item };
        }
    }
}

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// One entry of a settings panel: a control, an auto composite or a group.
    /// </summary>
    public interface IViewModelAttribute
    {
        /// <summary>The label shown.</summary>
        string Label { get; }

        /// <summary>The attributes of the entry: one, the value and auto pair, or none for a group.</summary>
        IEnumerable<IDriverAttribute> Attributes { get; }

        /// <summary>The entries of a group.</summary>
        IEnumerable<IViewModelAttribute> Children { get; }
    }

    /// <summary>
    /// Makes the entries of a tier-2 item when the host shows it.
    /// </summary>
    public delegate IEnumerable<IViewModelAttribute> ViewModelAttributeListCreatorDelegate();

    /// <summary>
    /// One item of the tier-2 list.
    /// </summary>
    public interface IInstrumentPanelsTierTwoListItem
    {
        /// <summary>The label shown.</summary>
        string Label { get; }

        /// <summary>The key of the item.</summary>
        string Key { get; }

        /// <summary>The entries of the item, made through its delegate.</summary>
        IEnumerable<IViewModelAttribute> CreateViewModelAttributes();
    }

    /// <summary>
    /// Makes tier-2 list items.
    /// </summary>
    public static class InstrumentPanelsTierTwoListItemFactory
    {
        /// <summary>An item whose entries the delegate makes.</summary>
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoListItem(string label, string key,
            ViewModelAttributeListCreatorDelegate creator)
        {
            return new TierTwoListItem(label, key, creator);
        }

        private sealed class TierTwoListItem : IInstrumentPanelsTierTwoListItem
        {
            private readonly ViewModelAttributeListCreatorDelegate creator;

            internal TierTwoListItem(string label, string key, ViewModelAttributeListCreatorDelegate creator)
            {
                Label = label;
                Key = key;
                this.creator = creator;
            }

            public string Label { get; }

            public string Key { get; }

            public IEnumerable<IViewModelAttribute> CreateViewModelAttributes() => creator();
        }
    }

    /// <summary>
    /// Builds tier-1 entries.
    /// </summary>
    public interface ITierOneSettingsPanelBuilder
    {
        /// <summary>An entry per (value tag, auto tag) pair that the dictionary holds.</summary>
        IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(
            Dictionary<string, IDriverAttribute> attributes, IEnumerable<(string, string)> tagsWithAutoSwitch);

        /// <summary>An entry per tag, row by row, that the dictionary holds.</summary>
        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> rows,
            Dictionary<string, IDriverAttribute> attributes);
    }

    /// <summary>
    /// Builds tier-2 entries.
    /// </summary>
    public interface ITierTwoSettingsPanelBuilder
    {
        /// <summary>An entry per (value tag, auto tag) pair that the dictionary holds.</summary>
        IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(
            Dictionary<string, IDriverAttribute> attributes, IEnumerable<(string, string)> tagsWithAutoSwitch);

        /// <summary>An entry per tag that the dictionary holds.</summary>
        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<string> tags,
            Dictionary<string, IDriverAttribute> attributes);

        /// <summary>A group entry per label, in the dictionary's order, holding its tags' entries.</summary>
        IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributes,
            Dictionary<string, IList<string>> tagsByGroup);

        /// <summary>One group entry holding the children.</summary>
        IEnumerable<IViewModelAttribute> CreateGroupWithAttributes(string label, IEnumerable<IViewModelAttribute> children);
    }

    /// <summary>
    /// The settings panel of a mode that holds several measurements.
    /// </summary>
    public interface IMeasurementSettingsPanelMultipleMeasurements
    {
        /// <summary>The tier-1 entries.</summary>
        IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary,
            Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);

        /// <summary>The tier-2 list items.</summary>
        IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder,
            Dictionary<string, IDriverAttribute> attributeDictionary,
            Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);
    }

    /// <summary>
    /// The host's builder for both tiers. A tag that the dictionary lacks is passed over.
    /// </summary>
    public sealed class SettingsPanelBuilder : ITierOneSettingsPanelBuilder, ITierTwoSettingsPanelBuilder
    {
        /// <inheritdoc/>
        public IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(
            Dictionary<string, IDriverAttribute> attributes, IEnumerable<(string, string)> tagsWithAutoSwitch)
        {
            return tagsWithAutoSwitch
                .Where(pair => attributes.ContainsKey(pair.Item1) && attributes.ContainsKey(pair.Item2))
                .Select(pair => new ViewModelAttribute(attributes[pair.Item1].DisplayName,
                    new[] { attributes[pair.Item1], attributes[pair.Item2] }, null))
                .ToList();
        }

        /// <inheritdoc/>
        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> rows,
            Dictionary<string, IDriverAttribute> attributes)
        {
            return CreateViewModelAttributesFromTags(rows.SelectMany(row => row), attributes);
        }

        /// <inheritdoc/>
        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<string> tags,
            Dictionary<string, IDriverAttribute> attributes)
        {
            return tags.Where(attributes.ContainsKey)
                .Select(tag => new ViewModelAttribute(attributes[tag].DisplayName, new[] { attributes[tag] }, null))
                .ToList();
        }

        /// <inheritdoc/>
        public IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributes,
            Dictionary<string, IList<string>> tagsByGroup)
        {
            return tagsByGroup
                .SelectMany(group => CreateGroupWithAttributes(group.Key, CreateViewModelAttributesFromTags(group.Value, attributes)))
                .ToList();
        }

        /// <inheritdoc/>
        public IEnumerable<IViewModelAttribute> CreateGroupWithAttributes(string label, IEnumerable<IViewModelAttribute> children)
        {
            return new[] { new ViewModelAttribute(label, new IDriverAttribute[0], children.ToList()) };
        }

        private sealed class ViewModelAttribute : IViewModelAttribute
        {
            internal ViewModelAttribute(string label, IEnumerable<IDriverAttribute> attributes,
                IEnumerable<IViewModelAttribute> children)
            {
                Label = label;
                Attributes = attributes;
                Children = children ?? new IViewModelAttribute[0];
            }

            public string Label { get; }

            public IEnumerable<IDriverAttribute> Attributes { get; }

            public IEnumerable<IViewModelAttribute> Children { get; }
        }
    }
}
