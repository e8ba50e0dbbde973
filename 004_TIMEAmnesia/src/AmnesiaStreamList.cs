/*
 * Holds streams keyed and sorted by their _id, storing each as a WeakReference so that being in
 * the list never keeps a stream alive. Lookups, removal and enumeration work on the id-sorted
 * SortedList. Indexed reads and the enumerator return the reference's Target, which is null once
 * the stream has been collected, and RemoveDead drops such entries. Teardown follows the same
 * pattern as the other types: the finalizer calls PackUp, which forwards to the parent if there is
 * one and otherwise disposes. Dispose clears the list and suppresses finalization.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TIME.Amnesia
{
    internal sealed class AmnesiaStreamList : IList<AmnesiaStream>, IPackUpable
    {
        /// <summary>
        /// Maps stream id to weak reference; keys are unique, so adding a stream whose id is
        /// already present throws from SortedList.Add.
        /// </summary>
        private SortedList<ulong, WeakReference> _list = new SortedList<ulong, WeakReference>();
        private IPackUpable _parent;
        /// <summary>
        /// Set by Dispose; once set, later PackUp calls return at once.
        /// </summary>
        private bool _isPackedUp;

        internal AmnesiaStreamList(IPackUpable parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Runs on collection only if Dispose was not called, since Dispose suppresses
        /// finalization.
        /// </summary>
        ~AmnesiaStreamList()
        {
            (this as IPackUpable).PackUp();
        }

        /// <summary>
        /// With a parent, the request goes up to the parent's PackUp; only a list without a parent
        /// disposes itself here.
        /// </summary>
        void IPackUpable.PackUp()
        {
            if (_isPackedUp) return;

            if (_parent != null)
            {
                _parent.PackUp();
            }
            else
                (this as IDisposable).Dispose();
        }

        IPackUpable IPackUpable.Parent
        {
            get { return _parent; }
        }

        bool IPackUpable.IsPackedUp
        {
            get { return _isPackedUp; }
        }

        void IPackUpable.SetParent(IPackUpable parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Errors from Clear are swallowed, so the packed-up flag is still set and finalization is
        /// still suppressed.
        /// </summary>
        void IDisposable.Dispose()
        {
            try
            {
                Clear();
            }
            catch { }
            _isPackedUp = true;
            GC.SuppressFinalize(this);
        }

        #region IList<AmnesiaStream> Members

        /// <summary>
        /// Gives the position of the stream's id in sorted order, or -1 when the id is absent.
        /// </summary>
        public int IndexOf(AmnesiaStream item)
        {
            return _list.IndexOfKey(item._id);
        }

        public void Insert(int index, AmnesiaStream item)
        {
            _list.Add(item._id, new WeakReference(item));
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        /// <summary>
        /// Reading returns null when the stream at that position has been collected; setting always
        /// throws.
        /// </summary>
        public AmnesiaStream this[int index]
        {
            get
            {
                return (AmnesiaStream)_list.Values[index].Target;
            }
            set
            {
                throw new AmnesiaException("Invalid operation");
            }
        }

        #endregion

        #region ICollection<AmnesiaStream> Members

        public void Add(AmnesiaStream item)
        {
            _list.Add(item._id, new WeakReference(item));
        }

        public void Clear()
        {
            _list.Clear();
        }

        /// <summary>
        /// Membership is by id only, so another object with the same _id also counts as contained.
        /// </summary>
        public bool Contains(AmnesiaStream item)
        {
            return _list.ContainsKey(item._id);
        }

        public bool Contains(ulong id)
        {
            return _list.ContainsKey(id);
        }

        public void CopyTo(AmnesiaStream[] array, int arrayIndex)
        {
            throw new AmnesiaException("Invalid operation");
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(AmnesiaStream item)
        {
            return _list.Remove(item._id);
        }

        public bool Remove(ulong id)
        {
            return _list.Remove(id);
        }

        #endregion

        #region IEnumerable<AmnesiaStream> Members

        /// <summary>
        /// A foreach over a variable typed as this class binds to this public method and walks the
        /// list with the Enumerator class below.
        /// </summary>
        public IEnumerator<AmnesiaStream> GetEnumerator()
        {
            return new Enumerator(_list);
        }

        #endregion

        /// <summary>
        /// Drops entries whose stream has been collected. After each removal, i steps back so the
        /// entry that slides into that position is checked too. For example, with dead entries at
        /// positions 1 and 2, removing position 1 moves the old position 2 down to 1, and i-- makes
        /// the next pass test position 1 again.
        /// </summary>
        internal void RemoveDead()
        {
            WeakReference weakRef;
            for (int i = 0; i < _list.Count; i++)
            {
                weakRef = _list.Values[i];
                if (weakRef == null || (!weakRef.IsAlive) || (weakRef.Target == null))
                {
                    _list.RemoveAt(i);
                    i--;
                }
            }
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(_list);
        }

        #endregion

        #region IList<AmnesiaStream> Members


        int IList<AmnesiaStream>.IndexOf(AmnesiaStream item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IList<AmnesiaStream>.Insert(int index, AmnesiaStream item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IList<AmnesiaStream>.RemoveAt(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        AmnesiaStream IList<AmnesiaStream>.this[int index]
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion

        #region ICollection<AmnesiaStream> Members

        void ICollection<AmnesiaStream>.Add(AmnesiaStream item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void ICollection<AmnesiaStream>.Clear()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool ICollection<AmnesiaStream>.Contains(AmnesiaStream item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void ICollection<AmnesiaStream>.CopyTo(AmnesiaStream[] array, int arrayIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        int ICollection<AmnesiaStream>.Count
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        bool ICollection<AmnesiaStream>.IsReadOnly
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        bool ICollection<AmnesiaStream>.Remove(AmnesiaStream item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IEnumerable<AmnesiaStream> Members

        IEnumerator<AmnesiaStream> IEnumerable<AmnesiaStream>.GetEnumerator()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        /// <summary>
        /// Walks the shared SortedList by position without copying it, so entries added or removed
        /// during a walk shift what later steps see.
        /// </summary>
        private sealed class Enumerator : IEnumerator<AmnesiaStream>
        {
            private SortedList<ulong, WeakReference> _list;
            private int ind;

            internal Enumerator(SortedList<ulong, WeakReference> list)
            {
                _list = list;
                // Starts before the first entry; the first MoveNext moves to position 0.
                ind = -1;
            }

            #region IEnumerator<AmnesiaStream> Members

            AmnesiaStream IEnumerator<AmnesiaStream>.Current
            {
                get 
                {
                    // Returns null past the end instead of throwing; a collected stream also
                    // yields null.
                    if (ind >= _list.Count) return null;
                    return (AmnesiaStream)_list.Values[ind].Target;
                }
            }

            #endregion

            #region IDisposable Members

            void IDisposable.Dispose()
            {
                GC.SuppressFinalize(this);
            }

            #endregion

            #region IEnumerator Members

            object IEnumerator.Current
            {
                get 
                {
                    if (ind >= _list.Count) return null;
                    return _list.Values[ind].Target;
                }
            }

            /// <summary>
            /// For example, with 2 entries MoveNext returns true for positions 0 and 1 and false at
            /// 2.
            /// </summary>
            public bool MoveNext()
            {
                ind++;
                return (ind < _list.Count);
            }

            public void Reset()
            {
                ind = -1;
            }

            #endregion
        }
    }
}
