namespace TIME.Tests.TestHelpers
{
    /// <summary>
    /// The way a ramp runs across a generated raster.
    /// </summary>
    public enum Direction
    {
        Horizontal,
        Vertical
    }
}
