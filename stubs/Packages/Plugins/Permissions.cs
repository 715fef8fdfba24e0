// Stand-in for Plugin.Permissions (not served by NuGet here): no one is asked here; every
// request and check answers the static setting CrossPermissions.Answer (default Granted).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        /// <summary>Setting: what every permission request and check answers.</summary>
        public static PermissionStatus Answer { get; set; } = PermissionStatus.Granted;

        public static IPermissions Current { get; } = new PermissionsImplementation();

        private sealed class PermissionsImplementation : IPermissions
        {
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            {
                return Task.FromResult(Answer);
            }

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var results = new Dictionary<Permission, PermissionStatus>();
                foreach (var permission in permissions)
                    results[permission] = Answer;
                return Task.FromResult(results);
            }

            public bool OpenAppSettings()
            {
                // Only writes a console line and returns true; the library opens the app's
                // settings screen on the device.
                Console.WriteLine("opened app settings");
                return true;
            }
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        bool OpenAppSettings();
    }

    public enum Permission
    {
        Location
    }

    /// <summary>
    /// The library also has Unknown, Disabled and Restricted.
    /// </summary>
    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}
