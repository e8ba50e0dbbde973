/*
 * Presents a collection as an IList whose additions and index writes accept only Unit values; the
 * other members pass straight through to the wrapped collection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TIME.Core;

namespace TIME.Winforms
{
  //wraps the IList interface and accepts only unit items 
  //needed for the data grid designer which assumes lists contain 
  //the same types of object
  public class UnitItems : IList
  {
    private ICollection _collection;

    /// <summary>
    /// A collection that is not an IList is not stored, which leaves the wrapper with no backing
    /// collection.
    /// </summary>
    internal UnitItems(ICollection collection)
    {
      if (!(collection is IList)) return;
      _collection = collection;
    }

    private IList _list
    {
      get { return (IList)_collection; }
    }

    #region IList Members


    public bool IsReadOnly
    {
      get { return _list.IsReadOnly; }
    }
    public object this[int index]
    {
      get { return _list[index]; }
      set
      {
        // A value that is not a Unit is ignored, with no error.
        if (value is Unit)
        { _list[index] = value; }
      }
    }

    #endregion

    #region IList Members


    public bool IsFixedSize
    {
      get { return _list.IsFixedSize; }
    }

    public void RemoveAt(int index)
    {
      _list.RemoveAt(index);
    }

    public void Insert(int index, object val)
    {
      _list.Insert(index, val);
    }

    public void Remove(object val)
    {
      _list.Remove(val);
    }

    public bool Contains(object val)
    {
      return _list.Contains(val);
    }

    public void Clear()
    {
      _list.Clear();
    }

    public int IndexOf(object val)
    {
      return _list.IndexOf(val);
    }

    /// <summary>
    /// Returns the position that IndexOf finds after adding, which for a value already present is
    /// its first position. A value that is not a Unit is not added and gives -1.
    /// </summary>
    public int Add(object val)
    {
      if (val is Unit)
      {
        _list.Add(val);
        return _list.IndexOf(val);
      }
      else return -1;
    }

    #endregion

    #region ICollection Members


    /// <summary>
    /// Reports false whatever the wrapped collection reports.
    /// </summary>
    public bool IsSynchronized
    {
      get { return false; }
    }

    public int Count
    {
      get { return _collection.Count; }
    }

    public object SyncRoot
    {
      get { return _collection.SyncRoot; }
    }

    public void CopyTo(Array array, int index)
    {
      _collection.CopyTo(array, index);
    }

    #endregion

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      return _collection.GetEnumerator();
    }

    #endregion
  }
}
