namespace TIME.Management
{
    /// <summary>
    /// Where a Register keeps or looks up its assemblies: the current user's registry entries,
    /// or every place it knows.
    /// </summary>
    public enum RegisterScope
    {
        CurrentUser,
        All
    }
}
