namespace TIME.Core
{
    /// <summary>
    /// The layout that a Data object's values lie on: it counts and describes the items and makes
    /// new blank Data of the same layout.
    /// </summary>
    public interface IGeometry
    {
        int count();
        string description(int i);
        double weight(int i);
        Data blankData();
        bool IsCompatibleWith(IGeometry other);
    }
}
