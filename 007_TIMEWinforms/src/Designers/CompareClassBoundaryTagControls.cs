using System.Collections;

namespace TIME.Winforms.Designers
{
    /// <summary>
    /// Orders boundary tags by the upper bound of their class, lowest first.
    /// </summary>
    public class CompareClassBoundaryTagControls : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((ClassBoundaryTagControl)x).dataClass.Max.CompareTo(((ClassBoundaryTagControl)y).dataClass.Max);
        }
    }
}
