namespace TIME.Core
{
    /// <summary>
    /// The number type that a data state stores its values in.
    /// </summary>
    public enum Precision
    {
        DOUBLE,
        SINGLE,
        INT,
        LONG,
        BYTE,
        SHORT,
        USHORT,
        UNKNOWN
    }
}
