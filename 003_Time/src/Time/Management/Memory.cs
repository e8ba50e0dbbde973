using System;

namespace TIME.Management
{
    /// <summary>
    /// Memory housekeeping for long computations.
    /// </summary>
    public static class Memory
    {
        /// <summary>
        /// Collects all garbage now, including objects waiting for their finalizers.
        /// </summary>
        public static void ClearAllAvailableMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
