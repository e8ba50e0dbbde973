namespace TIME.Management
{
    /// <summary>
    /// Marks a source of plug-in types, such as Register.
    /// </summary>
    public interface ITypeFinder
    {
    }
}
