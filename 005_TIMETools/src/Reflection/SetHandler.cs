namespace TIME.Tools.Reflection
{
    /// <summary>
    /// Writes value into a field or property of source (compiled by <see cref="DynamicMethodCompiler"/>)
    /// </summary>
    public delegate void SetHandler(object source, object value);
}
