namespace TIME.Science.Mathematics.Functions
{
    /// <summary>
    /// A univariate function that can give a deep copy of itself.
    /// </summary>
    public interface ICloneableUnivariateFunction : IUnivariateFunction
    {
        ICloneableUnivariateFunction deepCopy();
    }
}
