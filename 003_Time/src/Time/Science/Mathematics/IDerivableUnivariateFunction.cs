namespace TIME.Science.Mathematics
{
    /// <summary>
    /// A function of one real variable whose first derivative df/dx is known.
    /// </summary>
    public interface IDerivableUnivariateFunction : IUnivariateFunction
    {
        double df(double x);
    }
}
