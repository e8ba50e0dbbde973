namespace TIME.Tools.Prototyping
{
    /// <summary>
    /// The value of an item and the range it is kept in
    /// </summary>
    public interface IItemCharacteristics
    {
        double Value { get; set; }
        double Min { get; set; }
        double Max { get; set; }
    }
}
