using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TIME.Tools.Collections;

namespace TIME.Winforms.DataBinding
{
    /// <summary>
    /// A class that makes a <see cref="TIME.Tools.Collections.BindingList"/> look and behave like a 
    /// <see cref="System.Windows.Forms.BindingSource"/>.  
    /// 
    /// This allows us to bind to controls using a technique other than databinding. Namely, we
    /// can bind using the method
    /// <code>
    /// myListView.DataSource = bld
    /// </code>
    /// whereas normally we would bind to controls using
    /// <code>
    /// myctrl.DataBindings.add(new Binding("propname",bld));
    /// </code>
    /// 
    /// </summary>
    public class BindingListDataView : Component, System.ComponentModel.IBindingList, System.ComponentModel.ITypedList
    {
        #region Ctr
        /// <summary>
        /// Construct with a parent container.
        /// </summary>
        /// <param name="container"></param>
        public BindingListDataView(System.ComponentModel.IContainer container)
        {
            useDataSource((IDescribedBindingListSource) null);
           // Required for Windows.Forms Class Composition Designer support
           container.Add(this);
           

           // this call is required by the Windows.Forms Designer.
           InitializeComponent();
        }

        /// <summary>
        /// Construct without a parent container.
        /// </summary>
        public BindingListDataView()
        {
            useDataSource((IDescribedBindingListSource)null); 
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();			
        }

        /// <summary>
        /// Use the provided interface to set up this view.
        /// </summary>
        /// <param name="listSource"></param>
        public void useDataSource(IDescribedBindingListSource listSource)
        {
            if (listSource != null)
            {
                useDataSource(listSource.GetList(), listSource.GetProperties());
            }
            else
            {
                undoInnerListNotification();
                _itemProperties = System.ComponentModel.PropertyDescriptorCollection.Empty;
                _innerList = new EmptyList();
                onDataSourceChanged();
            }
        }

        /// <summary>
        /// Set the <see cref="TIME.Tools.Collections.BindingList"/> that this wraps. In
        /// addition, a set of itemProperties needs to be specified. These are the 
        /// set of <see cref="System.ComponentModel.PropertyDescriptor"/>s that describe
        /// the available properties of each object stored in the collection. A suitable
        /// set of property can be generated using
        /// <code>
        /// System.ComponentModel.TypeDescriptor.GetProperties(<i>sample</i>.GetType())
        /// </code>
        /// where <i>sample</i> is a sample object in the <paramref name="customList"/>
        /// 
        /// </summary>
        /// <param name="customList"></param>
        /// <param name="itemProperties"></param>
        public void useDataSource(BindingList customList, System.ComponentModel.PropertyDescriptorCollection itemProperties)
        {
            undoInnerListNotification();

            // Set up the set of item descriptors
            _itemProperties = (itemProperties != null) ? itemProperties : System.ComponentModel.PropertyDescriptorCollection.Empty;

            // Set up the datasoure.
            if (customList != null)
                _innerList = customList;
            else
                _innerList = new EmptyList();

            _innerList.ListChanged += new ListChangedEventHandler(_innerList_ListChanged);

            // and let the observers know that its all ok.
            onDataSourceChanged();
        }

        /// <summary>
        /// Take away references to the inner list - change it to an empty one.
        /// </summary>
        public void Clear()
        {
            undoInnerListNotification();

            // Set up the set of item descriptors
            _itemProperties = System.ComponentModel.PropertyDescriptorCollection.Empty;

            // Set up the datasoure.
            _innerList = new EmptyList();

            _innerList.ListChanged += new ListChangedEventHandler(_innerList_ListChanged);

            // and let the observers know that its all ok.
            onDataSourceChanged();
        }


        /// <summary>
        /// Set the <see cref="TIME.Tools.Collections.BindingList"/> that this wraps. In
        /// its current state, this requires that every element in the collection at runtime
        /// is defined by the same Type, and that you provide an example of an object of that type.
        /// </summary>
        /// <param name="customList"></param>
        /// <param name="typeInCustomList"></param>
        public void useDataSource(BindingList customList, System.Type typeInCustomList)
        {
            useDataSource
                (customList, TypeDescriptor.GetProperties(typeInCustomList));
        }
        #endregion

        private System.ComponentModel.Container components = null;

        private IBindingList _innerList;

        private System.ComponentModel.PropertyDescriptorCollection _itemProperties;

        /// <summary>
        /// Clean up resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();


                }

                undoInnerListNotification();
            }
            base.Dispose( disposing );
        }

       private void undoInnerListNotification ()
       {
           if (_innerList != null)
               _innerList.ListChanged -= new ListChangedEventHandler(_innerList_ListChanged);

       }

        #region Auto Generated Code
        /// <summary>
        /// Auto generated by designer. 
        /// </summary>
		private void InitializeComponent()
		{
           this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region System.ComponentModel.IBindingList Members

        void System.ComponentModel.IBindingList.AddIndex(System.ComponentModel.PropertyDescriptor property)
        {
            _innerList.AddIndex(property);
        }

        bool System.ComponentModel.IBindingList.AllowNew
        {
            get { return _innerList.AllowNew; }
        }

        void System.ComponentModel.IBindingList.ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
        {
            _innerList.ApplySort(property, direction);
        }

        System.ComponentModel.PropertyDescriptor System.ComponentModel.IBindingList.SortProperty
        {
            get { return _innerList.SortProperty; }
        }

        int System.ComponentModel.IBindingList.Find(System.ComponentModel.PropertyDescriptor property, object key)
        {
            return _innerList.Find(property, key);
        }

        bool System.ComponentModel.IBindingList.SupportsSorting
        {
            get { return _innerList.SupportsSorting; }
        }

        bool System.ComponentModel.IBindingList.IsSorted
        {
            get { return _innerList.IsSorted; }
        }

        bool System.ComponentModel.IBindingList.AllowRemove
        {
            get { return _innerList.AllowRemove; }
        }

        bool System.ComponentModel.IBindingList.SupportsSearching
        {
            get { return _innerList.SupportsSearching; }
        }

        System.ComponentModel.ListSortDirection System.ComponentModel.IBindingList.SortDirection
        {
            get { return _innerList.SortDirection;  }
        }

        private ListChangedEventHandler _listChanged;
        /// <summary>
        /// Happens when associated <see cref="TIME.Tools.Collections.BindingList"/> has 
        /// <see cref="System.ComponentModel.IBindingList.ListChanged"/>
        /// </summary>
        public event ListChangedEventHandler ListChanged
        {
            add
            {
                _listChanged += value;
            }
            remove
            {
                _listChanged -= value;
            }
        }

        bool System.ComponentModel.IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        void System.ComponentModel.IBindingList.RemoveSort()
        {
           _innerList.RemoveSort();
        }

        object System.ComponentModel.IBindingList.AddNew()
        {
            return _innerList.AddNew();
        }

        bool System.ComponentModel.IBindingList.AllowEdit
        {
            get { return _innerList.AllowEdit; }
        }

        void System.ComponentModel.IBindingList.RemoveIndex(System.ComponentModel.PropertyDescriptor property)
        {
            _innerList.RemoveIndex(property);
        }
        #endregion

        #region System.Collections.IList Members

        bool System.Collections.IList.IsReadOnly
        {
            get { return _innerList.IsReadOnly; }
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                if (index < 0) return null;
                return _innerList[index];
            }
            set
            {
                if (index >= 0) _innerList[index] = value;
            }
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            _innerList.RemoveAt(index);
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            _innerList.Insert(index, value);
        }

        void System.Collections.IList.Remove(object value)
        {
            _innerList.Remove(value);
        }

        bool System.Collections.IList.Contains(object value)
        {
            return _innerList.Contains(value);
        }

        void System.Collections.IList.Clear()
        {
            _innerList.Clear();
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return _innerList.IndexOf(value);
        }

        int System.Collections.IList.Add(object value)
        {
            return _innerList.Add(value);
        }

        bool System.Collections.IList.IsFixedSize
        {
            get { return _innerList.IsFixedSize; }
        }
        #endregion

        #region System.Collections.ICollection Members

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return _innerList.IsSynchronized; }
        }

        /// <summary>
        /// Get the numer of items in the list.
        /// </summary>
        public int Count
        {
            get { return _innerList.Count; }
        }

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            _innerList.CopyTo(array, index);
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return _innerList.SyncRoot; }
        }

        #endregion

        #region System.Collections.IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        #endregion

        #region System.ComponentModel.ITypedList Members

        System.ComponentModel.PropertyDescriptorCollection System.ComponentModel.ITypedList.GetItemProperties(System.ComponentModel.PropertyDescriptor[] listAccessors)
        {
            return _itemProperties;
        }

        string System.ComponentModel.ITypedList.GetListName(System.ComponentModel.PropertyDescriptor[] listAccessors)
        {
            return "";
        }
        #endregion

        private void _innerList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_listChanged != null)
                _listChanged(this, e);
        }

        private void onListChangedReset()
        {
            if (_listChanged != null)
                _listChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));     
        }

        private void onSchemaChanged()
        {
            if (_listChanged != null)
                _listChanged(this, new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, 0));
        }

        private void onDataSourceChanged()
        {
            onSchemaChanged();
            onListChangedReset();
        }

        #region EmptyList
        private class EmptyList : System.Collections.CollectionBase, IBindingList
        {   
            public EmptyList ()
            {
            }
        

            #region System.ComponentModel.IBindingList Members

            void System.ComponentModel.IBindingList.AddIndex(System.ComponentModel.PropertyDescriptor property)
            {
                throw new System.NotSupportedException("EmptyList.AddIndex not supported");
            }

            bool System.ComponentModel.IBindingList.AllowNew
            {
                get { return false; }
            }

            void System.ComponentModel.IBindingList.ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
            {
                throw new System.NotSupportedException("EmptyList.ApplySort not supported");
            }

            System.ComponentModel.PropertyDescriptor System.ComponentModel.IBindingList.SortProperty
            {
                get { throw new System.NotSupportedException("EmptyList.SortProperty not supported"); }
            }

            int System.ComponentModel.IBindingList.Find(System.ComponentModel.PropertyDescriptor property, object key)
            {
                throw new System.NotSupportedException("EmptyList.Find not supported");
            }

            bool System.ComponentModel.IBindingList.SupportsSorting
            {
                get { return false; }
            }

            bool System.ComponentModel.IBindingList.IsSorted
            {
                get { return false;; }
            }

            bool System.ComponentModel.IBindingList.AllowRemove
            {
                get { return false; }
            }

            bool System.ComponentModel.IBindingList.SupportsSearching
            {
                get { return false; }
            }

            System.ComponentModel.ListSortDirection System.ComponentModel.IBindingList.SortDirection
            {
                 get { throw new System.NotSupportedException("EmptyList.ListSortDirection not supported"); }
            }

            private ListChangedEventHandler _listChanged;
            public event ListChangedEventHandler ListChanged
            {
                add
                {
                    _listChanged += value;
                }
                remove
                {
                    _listChanged -= value;
                }
            }


            bool System.ComponentModel.IBindingList.SupportsChangeNotification
            {
                get { return false; }
            }

            void System.ComponentModel.IBindingList.RemoveSort()
            {
                throw new System.NotSupportedException("EmptyList.RemoveSort not supported");
            }

            object System.ComponentModel.IBindingList.AddNew()
            {
                throw new System.NotSupportedException("EmptyList.AddNew not supported");
            }

            bool System.ComponentModel.IBindingList.AllowEdit
            {
                get { return false; }
            }

            void System.ComponentModel.IBindingList.RemoveIndex(System.ComponentModel.PropertyDescriptor property)
            {
                throw new System.NotSupportedException("EmptyList.RemoveIndex not supported");
            }
            #endregion
        }
        #endregion
    }
}
