/*
 * Keeps IMemento snapshots in a typed list built on CollectionBase, with an optional Type tag for
 * the kind of object they belong to. Every member forwards to the inherited List and adds no
 * checks of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TIME.Tools.InitialStateMementos
{
    [Obsolete("This class is currently unused.")]
    public class MementoList : CollectionBase, IMementoList
    {

        /// <summary>
        /// Stays null when the parameterless constructor is used; the constructor and the type
        /// property are the only writers.
        /// </summary>
        protected Type _type;

        /// <summary>
        /// Initializes a new instance of the MementoList class.
        /// </summary>
        public MementoList()
        {
        }

        public MementoList(Type type)
        {
            _type = type;
        }

        public Type type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Indexer property gives access 
        /// to the list elements.
        /// </summary>
        public IMemento this[int index] {
            // The cast works because the typed Add, Insert and setter only accept IMemento values.
            get { return (IMemento)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        public int Add(IMemento value) {
            // Returns the zero-based position of the new item, which equals the count before
            // adding.
            return List.Add(value);
        }

        /// <summary>
        /// Retrieves the index of an element
        /// within the list.
        /// </summary>
        public int IndexOf(IMemento value) {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a new item into the list.
        /// </summary>
        public void Insert(int index, IMemento value) {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes an element from the list.
        /// </summary>
        public void Remove(IMemento value) {
            // Removes only the first element equal to the value; IndexOf and Contains match on the
            // same equality.
            List.Remove(value);
        }

        /// <summary>
        /// Determines whether a specified element belongs to the list.
        /// </summary>
        public Boolean Contains(IMemento value) {
            return List.Contains(value);
        }
    }
}
