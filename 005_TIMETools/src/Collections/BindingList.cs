/*
 * Turns the completion hooks of CollectionBase into ListChanged events, so a view bound through
 * IBindingList hears about each insert, removal, replacement and clear once it has happened. The
 * IBindingList members report which features exist: editing and removal are allowed, while
 * creating, sorting and searching are not. The unsupported operations throw NotSupportedException,
 * and the index methods do nothing.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace TIME.Tools.Collections
{
    /// <summary>
    /// A list of any objects that tells bound views when items are added, removed, replaced or cleared.
    /// </summary>
    /// <remarks>
    /// Derived classes add typed members working on the inherited List. Items can be edited and removed;
    /// the list neither creates new items nor sorts or searches.
    /// </remarks>
    public class BindingList : CollectionBase, IBindingList
    {
        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Every change event passes through here, so a derived class can override this to add to
        /// or hold back notifications. With no subscribers, nothing is raised.
        /// </summary>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }

        /// <summary>
        /// CollectionBase calls this only after the item is stored, so index is the new item's
        /// position and handlers can already read it there.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }

        protected override void OnClearComplete()
        {
            // A clear touches every item at once, so the event is a Reset with -1 in place of an
            // index.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Explicit implementations: these members are reachable only through an IBindingList
        /// reference, not on the class itself.
        /// </summary>
        bool IBindingList.AllowNew
        {
            get { return false; }
        }

        bool IBindingList.AllowEdit
        {
            get { return true; }
        }

        bool IBindingList.AllowRemove
        {
            get { return true; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return false; }
        }

        bool IBindingList.IsSorted
        {
            get { return false; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return null; }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return ListSortDirection.Ascending; }
        }

        object IBindingList.AddNew()
        {
            throw new NotSupportedException("BindingList does not create new items");
        }

        /// <summary>
        /// Accepted and ignored, since the list keeps no search indexes.
        /// </summary>
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException("BindingList does not sort");
        }

        void IBindingList.RemoveSort()
        {
            throw new NotSupportedException("BindingList does not sort");
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException("BindingList does not search");
        }
    }
}
