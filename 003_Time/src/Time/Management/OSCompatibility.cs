using System;

namespace TIME.Management
{
    /// <summary>
    /// Facts about the platform the code runs on.
    /// </summary>
    public static class OSCompatibility
    {
        public static bool RunningIn64Bit()
        {
            return Environment.Is64BitProcess;
        }
    }
}
