// Stands in for Plugin.DeviceInfo (NuGet Xam.Plugin.DeviceInfo, not served). It reports the
// platform Xamarin.Forms runs as (the host's Device.RuntimePlatform) and this machine's OS.
using System;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, Android, iOS, WindowsPhone, Windows, WindowsTablet, WindowsPhoneRT, Tizen, macOS }

    public interface IDeviceInfo
    {
        string Model { get; }
        Platform Platform { get; }
        string Version { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        class HostDeviceInfo : Abstractions.IDeviceInfo
        {
            public string Model => Environment.MachineName;
            public Abstractions.Platform Platform =>
                Enum.TryParse(Xamarin.Forms.Device.RuntimePlatform, out Abstractions.Platform p) ? p : Abstractions.Platform.Unknown;
            public string Version => Environment.OSVersion.VersionString;
        }

        public static Abstractions.IDeviceInfo Current { get; } = new HostDeviceInfo();
    }
}
