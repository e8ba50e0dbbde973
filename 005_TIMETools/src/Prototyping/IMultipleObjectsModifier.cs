namespace TIME.Tools.Prototyping
{
    /// <summary>
    /// Marks a set of objects whose reflected members are edited together
    /// </summary>
    public interface IMultipleObjectsModifier
    {
    }
}
