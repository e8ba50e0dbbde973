/*
 * Wraps CollectionBase in the same typed way as ModelConnectorCollection, here for ModelConnection
 * objects, but offers no typed Contains method.
 */
using System;
using System.Collections;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Strongly typed collection of ModelConnection objects.
    /// </summary>
    [Obsolete("Use List<ModelConnection>")]
    public class ModelConnectionsCollection : CollectionBase
    {
        /// <summary>
        /// Read-only; an index outside 0 to Count minus 1 throws ArgumentOutOfRangeException.
        /// </summary>
        public ModelConnection this[int index]
        {
            get
            {
                return ((ModelConnection)(List[index]));
            }
        }

        /// <summary>
        ///  Adds a ModelConnection into the collection.
        /// </summary>
        public int Add(ModelConnection value)
        {
            // Returns the index the entry landed at; a null value throws ArgumentNullException.
            return List.Add(value);
        }

        /// <summary>
        ///  Retrieves index of a given ModelConnection within the collection.
        /// </summary>
        public int IndexOf(ModelConnection value)
        {
            // Returns -1 when absent; matching uses Equals, so the first equal entry wins.
            return List.IndexOf(value);
        }

        /// <summary>
        ///  Inserts a ModelConnection object into the collection at a given index.
        /// </summary>
        public void Insert(int index, ModelConnection value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        ///  Removes a ModelConnection from the collection.
        /// </summary>
        public void Remove(ModelConnection value)
        {
            // Throws ArgumentException if the entry is absent, because no Contains check precedes
            // it.
            List.Remove(value);
        }
    }
}
