namespace TIME.Science.Mathematics
{
    /// <summary>
    /// A function of two real variables, z = f(x, y); for instance the right hand side dy/dx = f(x, y) of an ordinary differential equation.
    /// </summary>
    public interface IBivariateFunction
    {
        double f(double x, double y);
    }
}
