namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Looks for the parameter set of a model that minimises an objective
    /// </summary>
    public interface IOptimiser
    {
        ObjectiveCalculator objCalculator { get; set; }
        event AdvancedEventHandler Advanced;
        object model { get; }
        ParameterSet result { get; }
        void optimise();
        void stop();
    }
}
