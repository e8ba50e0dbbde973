using System;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   One value per arc of an <see cref="Arcs"/> geometry.
    /// </summary>
    [Serializable]
    public class ArcData : BasicData
    {
        public ArcData(Arcs arcs) : base(arcs)
        {
        }

        public Arcs arcs
        {
            get { return (Arcs)geometry; }
        }

        public double itemForArc(Arc a)
        {
            return itemForKey(a);
        }

        public void setItemForArc(Arc a, double val)
        {
            setItemForKey(a, val);
        }
    }
}
