namespace TIME.DataTypes
{
    /// <summary>
    /// A geometry that can tell why its last compatibility check failed.
    /// </summary>
    public interface ICompatible
    {
        string GetCompatibilityErrorMessage();
    }
}
