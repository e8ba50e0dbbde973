namespace TIME.Tests.TestHelpers
{
    /// <summary>
    /// An enumerated parameter of the DummyModel.
    /// </summary>
    public enum DummyEnum
    {
        First,
        Second,
        Third
    }
}
