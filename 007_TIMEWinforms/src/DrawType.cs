namespace TIME.Winforms
{
    /// <summary>
    /// What a drawing tool draws: a closed polygon or a single two-point line.
    /// </summary>
    public enum DrawType
    {
        Polygon,
        Line
    }
}
