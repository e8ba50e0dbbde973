namespace TIME.Wetlands.Solver
{
    /// <summary>
    /// Storage geometry of a wetland cell: volume and surface area against water level.
    /// </summary>
    public interface ICellGeometry
    {
        double volumeForHeight(double height);

        double heightForVolume(double volume);

        double surfaceAreaForHeight(double height);
    }
}
