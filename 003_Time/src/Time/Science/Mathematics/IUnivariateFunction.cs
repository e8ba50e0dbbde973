namespace TIME.Science.Mathematics
{
    /// <summary>
    /// A function of one real variable, y = f(x).
    /// </summary>
    public interface IUnivariateFunction
    {
        double f(double x);
    }
}
