namespace TIME.Models.Components
{
    /// <summary>
    /// A component that delays a flux: what goes in a time step comes out over this and later time steps.
    /// </summary>
    public interface ILagFlux
    {
        /// <summary>
        /// Calculate the lagged output for a given input
        /// </summary>
        /// <param name="inputFlow">Flow this timestep</param>
        /// <returns>Lagged flow</returns>
        double run(double inputFlow);

        /// <summary>
        /// What has gone in and not yet come out.
        /// </summary>
        double store { get; }
    }
}
