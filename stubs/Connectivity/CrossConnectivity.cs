// Stands in for Plugin.Connectivity (NuGet Xam.Plugin.Connectivity, not served). The host has no
// phone network: it reports no connection, so pages that need the internet say so.
namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        class Offline : Abstractions.IConnectivity
        {
            public bool IsConnected => false;
        }

        public static Abstractions.IConnectivity Current { get; } = new Offline();
    }
}
