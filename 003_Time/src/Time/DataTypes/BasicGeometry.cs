using System;
using System.Collections;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// A geometry whose items are the objects in its list of keys (regions, links, nodes, ...):
    /// data on it holds one value per key.
    /// </summary>
    [Serializable]
    public abstract class BasicGeometry : Subject, IGeometry
    {
        private IList _keys = new ArrayList();
        private bool _actualNeedRecalculation;

        public IList keys
        {
            get { return _keys; }
            set { _keys = value; }
        }

        /// <summary>
        /// Set when the items change and cached extents are stale; setting it tells the observers.
        /// </summary>
        protected bool _needRecalculation
        {
            get { return _actualNeedRecalculation; }
            set
            {
                _actualNeedRecalculation = value;
                if (value)
                    notify();
            }
        }

        public bool needsUpdating
        {
            get { return _actualNeedRecalculation; }
        }

        public virtual int count()
        {
            return _keys.Count;
        }

        public object key(int i)
        {
            return _keys[i];
        }

        public bool contains(object k)
        {
            return _keys.Contains(k);
        }

        public abstract string description(int i);
        public abstract double weight(int i);
        public abstract Data blankData();
        public abstract bool IsCompatibleWith(IGeometry other);
    }
}
