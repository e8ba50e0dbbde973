using System;

namespace TIME.DataTypes.NodeLinkNetwork
{
    /// <summary>
    /// A value for each node and each link of a Network.
    /// </summary>
    [Serializable]
    public class NetworkData : BasicData
    {
        public NetworkData(Network network) : base(network)
        {
        }
    }
}
