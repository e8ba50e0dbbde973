namespace TIME.Science.Mathematics.Functions
{
    /// <summary>
    /// A function whose inverse function can be built.
    /// </summary>
    /// <typeparam name="T">the type of the function and of its inverse</typeparam>
    public interface IInvertableFunction<T>
    {
        T Inverse();
    }
}
