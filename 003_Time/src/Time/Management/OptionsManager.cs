using System;
using Microsoft.Win32;
using TIME.Core.Metadata;

namespace TIME.Management
{
    /// <summary>
    /// Where user options are kept: a key of the current user's registry (under Mono a folder of
    /// the user's .mono/registry), one per application, option level, owning type and option set.
    /// </summary>
    public static class OptionsManager
    {
        /// <summary>
        /// The writable key Software\application\level\owner type\name, created when missing.
        /// </summary>
        public static RegistryKey StorageKey(string application, string name, Type owner, UserOptionLevel level)
        {
            return Registry.CurrentUser.CreateSubKey(@"Software\" + application + @"\" + level + @"\" + owner.FullName + @"\" + name);
        }
    }
}
