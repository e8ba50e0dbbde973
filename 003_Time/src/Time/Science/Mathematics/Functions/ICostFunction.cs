namespace TIME.Science.Mathematics.Functions
{
    /// <summary>
    /// A function giving a cost for an amount, which can be scaled in magnitude (cost) or along its amounts.
    /// </summary>
    public interface ICostFunction : IUnivariateFunction
    {
        ICostFunction MultiplyByScalar(double magnitudeScalar);

        ICostFunction MoveCostPointsByScalar(double magnitudeScalar);
    }
}
