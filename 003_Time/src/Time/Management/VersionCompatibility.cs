using System;
using System.Reflection;
using TIME.Core;

namespace TIME.Management
{
    /// <summary>
    /// Checks whether an assembly references the core library in use.
    /// </summary>
    public class VersionCompatibility
    {
        private VersionCompatibility()
        {
        }

        /// <summary>
        /// True if the assembly references exactly the loaded core assembly (same full name and version)
        /// </summary>
        public static bool sameTimeCore(Assembly assembly)
        {
            AssemblyName coreName = typeof(Model).Assembly.GetName();
            Version coreVersion = coreName.Version;
            AssemblyName[] referencedNames = assembly.GetReferencedAssemblies();
            foreach (AssemblyName referencedName in referencedNames)
            {
                if (coreName.FullName == referencedName.FullName && referencedName.Version.Equals(coreVersion))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if the assembly references the core assembly, whatever its version
        /// </summary>
        public static bool referencesTimeCore(Assembly assembly)
        {
            AssemblyName coreName = typeof(Model).Assembly.GetName();
            AssemblyName[] referencedNames = assembly.GetReferencedAssemblies();
            foreach (AssemblyName referencedName in referencedNames)
            {
                if (coreName.Name == referencedName.Name)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
