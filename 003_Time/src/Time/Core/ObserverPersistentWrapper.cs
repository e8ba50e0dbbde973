/*
 * Presents an IList<Observer> that forwards every member to an inner list held by reference, so
 * callers' view can be redirected by replacing that inner list while the wrapper object stays the
 * same. No copy is made: additions and removals through the wrapper change the supplied list, and
 * changes to that list show through the wrapper.
 */
using System.Collections.Generic;

namespace TIME.Core {

    /// <summary>
    /// Provides an extra layer of abstraction for List<Observer> to be wrapped around a new collection of Observer instances.
    /// Used in DataFactory to make each different observer rememeber the observers who have observed data created by its
    /// associated DataProvider.
    /// </summary>
    public class ObserverPersistentWrapper : IList<Observer> {

        private IList<Observer> observerInternalList;


        /// <summary>
        /// Stores the given list as is; a null list is accepted here, but any later member call
        /// then throws NullReferenceException until a list is set.
        /// </summary>
        public ObserverPersistentWrapper(IList<Observer> observers) {
            this.observerInternalList = observers;
        }

        /// <summary>
        /// Setting this redirects all later calls to the new list; enumerators already obtained
        /// keep walking the old one.
        /// </summary>
        public IList<Observer> ObserverInternalList{
            set { this.observerInternalList = value; }
            get { return this.observerInternalList; }
        }

        #region IList members

       /// <summary>
       /// Index range and read-only rules are those of the inner list.
       /// </summary>
       public Observer this[int index] {
            get {
                return this.observerInternalList[index];
            }
            set {
                this.observerInternalList[index] = value;
            }
        }

        public int Count {
            get { return this.observerInternalList.Count; }
        }

        public bool IsReadOnly {
            get {
                return this.observerInternalList.IsReadOnly;
            }
        }

        public void Add(Observer item) {
            this.observerInternalList.Add(item);
        }

        public void Clear() {
            this.observerInternalList.Clear();
        }

        public bool Contains(Observer item) {
            return this.observerInternalList.Contains(item);
        }

        public void CopyTo(Observer[] array, int arrayIndex) {
            this.observerInternalList.CopyTo(array, arrayIndex);
        }

        public bool Remove(Observer item) {
            return this.observerInternalList.Remove(item);
        }

        public IEnumerator<Observer> GetEnumerator() {
            return this.observerInternalList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.observerInternalList.GetEnumerator();
        }

        public int IndexOf(Observer item) {
            return this.observerInternalList.IndexOf(item);
        }

        public void Insert(int index, Observer item) {
            this.observerInternalList.Insert(index, item);
        }

        public void RemoveAt(int index) {
            this.observerInternalList.RemoveAt(index);
        }


        #endregion
    }
}
