/*
 * Wraps CollectionBase in a typed way for ModelLink objects; unlike the Remove methods of the
 * sibling collections, this one ignores a link that is not present.
 */
using System;
using System.Collections;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Strongly typed collection of ModelLink objects.
    /// </summary>
    [Obsolete("Use List<ModelLink>")]
    public class ModelLinksCollection : CollectionBase
    {
        /// <summary>
        /// Read-only; an out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public ModelLink this[int index]
        {
            get
            {
                return ((ModelLink)(List[index]));
            }
        }
        /// <summary>
        ///  Adds a ModelLink into the collection.
        /// </summary>
        public int Add(ModelLink value)
        {
            // CollectionBase validation rejects null with ArgumentNullException; duplicates are
            // allowed.
            return List.Add(value);
        }

        /// <summary>
        ///  Retrieves index of a given ModelLink within the collection.
        /// </summary>
        public int IndexOf(ModelLink value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        ///  Inserts a ModelLink object into the collection at a given index.
        /// </summary>
        public void Insert(int index, ModelLink value)
        {
            // Entries from index onward shift up by one; an index equal to Count appends.
            List.Insert(index, value);
        }

        /// <summary>
        ///  Removes a ModelLink from the collection.
        /// </summary>
        public void Remove(ModelLink value)
        {
            // The guard matters because CollectionBase throws ArgumentException when asked to
            // remove an absent value; with duplicates, only the first match is removed.
            if ((List.Contains(value)))
            {
                List.Remove(value);
            }
        }

        /// <summary>
        /// Determines if the collection contains a given ModelLink.
        /// </summary>
        public bool Contains(ModelLink value)
        {
            return List.Contains(value);
        }

    }
}
