namespace TIME.DataTypes
{
    /// <summary>
    /// Something that lies in the plane within a bounding box.
    /// </summary>
    public interface SpatialObject
    {
        double north { get; }
        double south { get; }
        double east { get; }
        double west { get; }
    }
}
