namespace TIME.Tools.Reflection
{
    /// <summary>
    /// Reads a field or property of source (compiled by <see cref="DynamicMethodCompiler"/>)
    /// </summary>
    public delegate object GetHandler(object source);
}
