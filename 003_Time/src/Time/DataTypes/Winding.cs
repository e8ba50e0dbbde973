namespace TIME.DataTypes
{
    /// <summary>
    /// The order in which points or neighbouring cells go round.
    /// </summary>
    public static class Winding
    {
        public const bool Clockwise = true;
        public const bool AntiClockwise = false;
    }
}
