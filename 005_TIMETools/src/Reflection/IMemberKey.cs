namespace TIME.Tools.Reflection
{
    /// <summary>
    /// Marks an object that identifies a member of a target object, whatever its access rights
    /// </summary>
    public interface IMemberKey
    {
    }
}
