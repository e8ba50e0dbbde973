namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Configures the model instances an optimiser creates
    /// </summary>
    public interface ICustomModelConfiguration
    {
        void Configure(object model);
    }
}
