namespace TIME.DataTypes.DataCubeImplementation
{
    /// <summary>
    /// Stores the layer of a time series entry for a LazyDataCubeState implementation
    /// </summary>
    public struct tsAddress
    {
        /// <summary>
        /// Zero based layer value
        /// </summary>
        public int layer;

        public tsAddress(int layer)
        {
            this.layer = layer;
        }
    }
}
