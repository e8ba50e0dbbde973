/*
 * Holds ModelConnector objects, in order, in the untyped list that CollectionBase keeps; the typed
 * method signatures admit only ModelConnector through this class, and the indexer casts entries
 * back on read.
 */
using System;
using System.Collections;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Strongly typed collection of ModelConnector objects.
    /// </summary>
    [Obsolete("Use List<ModelConnector>")]
    public class ModelConnectorCollection : CollectionBase
    {
        /// <summary>
        /// Read-only: an index outside 0 to Count minus 1 throws ArgumentOutOfRangeException.
        /// </summary>
        public ModelConnector this[int index]
        {
            get
            {
                return ((ModelConnector)(List[index]));
            }
        }

        /// <summary>
        ///  Adds a ModelConnector into the collection.
        /// </summary>
        public int Add(ModelConnector value)
        {
            // Returns the new position, which is the previous Count; a null value throws
            // ArgumentNullException.
            return List.Add(value);
        }

        /// <summary>
        ///  Retrieves index of a given ModelConnector within the collection.
        /// </summary>
        public int IndexOf(ModelConnector value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        ///  Inserts a ModelConnector object into the collection at a given index.
        /// </summary>
        public void Insert(int index, ModelConnector value)
        {
            // Later entries shift up by one; an index equal to Count appends.
            List.Insert(index, value);
        }

        /// <summary>
        ///  Removes a ModelConnector from the collection.
        /// </summary>
        public void Remove(ModelConnector value)
        {
            // There is no Contains guard, so removing an absent entry throws ArgumentException.
            List.Remove(value);
        }
        
        /// <summary>
        /// Determines if the collection contains a given ModelConnector.
        /// </summary>
        public bool Contains(ModelConnector value)
        {
            return List.Contains(value);
        }
    }
}
