// Stands in for Plugin.Permissions (NuGet Plugin.Permissions, not served). The host has no runtime
// permission dialog; a request is answered for what the host has: no camera, so Camera is denied.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Calendar, Camera, Contacts, Location, Microphone, Phone, Photos, Reminders, Sensors, Sms, Storage }
    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public static class CrossPermissions
    {
        class HostPermissions : IPermissions
        {
            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var result = new Dictionary<Permission, PermissionStatus>();
                foreach (var p in permissions)
                    result[p] = p == Permission.Camera ? PermissionStatus.Denied : PermissionStatus.Granted;
                return Task.FromResult(result);
            }
        }

        public static IPermissions Current { get; } = new HostPermissions();
    }
}
