// Stand-in for the host framework's repeated attributes (one group of attributes per index): the
// host program can't be had here and is not rebuilt. Only the members that src/, the example host
// and the tests call.
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A repeating collection: a count, an index, and a group of attributes per index.
    /// </summary>
    public interface IRepeatedAttributesCollection
    {
        /// <summary>The number of groups.</summary>
        IDriverAttribute CountAttribute { get; }

        /// <summary>Which group is shown.</summary>
        IDriverAttribute IndexAttribute { get; }

        /// <summary>The group for the index.</summary>
        IRepeatedAttributeGroup CreateGroup(int index);
    }

    /// <summary>
    /// The attributes of one index.
    /// </summary>
    public interface IRepeatedAttributeGroup
    {
        /// <summary>The attributes of the group, in order.</summary>
        IEnumerable<IDriverAttribute> Attributes { get; }
    }

    /// <summary>
    /// Makes repeating collections.
    /// </summary>
    public static class RepeatedAttributesCollectionFactory
    {
        /// <summary>A collection that makes the group for an index through the factory.</summary>
        public static IRepeatedAttributesCollection CreateRepeatedAttributesCollection(IDriverAttribute countAttribute,
            IDriverAttribute indexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> groupFactory)
        {
            return new RepeatedAttributesCollection(countAttribute, indexAttribute, groupFactory);
        }

        private sealed class RepeatedAttributesCollection : IRepeatedAttributesCollection
        {
            private readonly Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> groupFactory;

            internal RepeatedAttributesCollection(IDriverAttribute countAttribute, IDriverAttribute indexAttribute,
                Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> groupFactory)
            {
                CountAttribute = countAttribute;
                IndexAttribute = indexAttribute;
                this.groupFactory = groupFactory;
            }

            public IDriverAttribute CountAttribute { get; }

            public IDriverAttribute IndexAttribute { get; }

            public IRepeatedAttributeGroup CreateGroup(int index) => groupFactory(this, index);
        }
    }

    /// <summary>
    /// Makes the group of one index; the child collections are taken and left.
    /// </summary>
    public static class RepeatedAttributeGroupFactory
    {
        /// <summary>A group of the attributes.</summary>
        public static IRepeatedAttributeGroup CreateRepeatedAttributeGroup(IEnumerable<IDriverAttribute> attributes,
            IEnumerable<IRepeatedAttributesCollection> children)
        {
            return new RepeatedAttributeGroup(attributes);
        }

        private sealed class RepeatedAttributeGroup : IRepeatedAttributeGroup
        {
            internal RepeatedAttributeGroup(IEnumerable<IDriverAttribute> attributes)
            {
                Attributes = attributes;
            }

            public IEnumerable<IDriverAttribute> Attributes { get; }
        }
    }
}
