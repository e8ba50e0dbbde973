namespace TIME.Science.Hydrology.Routing
{
    /// <summary>
    /// The Muskingum relation between the storage of a reach and its flows.
    /// </summary>
    public static class Muskingum
    {
        /// <summary>
        /// Storage of a reach: S = K (X I + (1 - X) Q)
        /// </summary>
        /// <param name="K">travel time (seconds)</param>
        /// <param name="X">weighting of the inflow (0 to 0.5)</param>
        /// <param name="inflow">inflow I</param>
        /// <param name="outflow">outflow Q</param>
        public static double storageFunctionFlows(double K, double X, double inflow, double outflow)
        {
            return K * (X * inflow + (1.0 - X) * outflow);
        }
    }
}
