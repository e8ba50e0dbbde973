using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TIME.Amnesia
{
    /// <summary>
    /// The few heap and thread calls of the Windows kernel32 API that Window and AmnesiaLock use,
    /// done through what the runtime offers on every platform: the process heap is the runtime's
    /// unmanaged heap (Marshal.AllocHGlobal / FreeHGlobal).
    /// </summary>
    internal static unsafe class Kernel32
    {
        internal enum HeapFlag
        {
            ZERO = 0,
            HEAP_ZERO_MEMORY = 0x00000008
        }

        /// <summary>
        /// Stands for the process heap handle; the runtime's unmanaged heap needs none.
        /// </summary>
        internal static readonly IntPtr ProcessHeap = IntPtr.Zero;

        /// <summary>
        /// Returns null when the memory cannot be had, as HeapAlloc does.
        /// </summary>
        internal static void* HeapAlloc(IntPtr heap, HeapFlag flags, int bytes)
        {
            byte* block;
            try
            {
                block = (byte*)Marshal.AllocHGlobal(bytes);
            }
            catch (OutOfMemoryException)
            {
                return null;
            }
            if ((flags & HeapFlag.HEAP_ZERO_MEMORY) != 0)
            {
                long* p = (long*)block;
                int count = bytes;
                for (; count >= sizeof(long); count -= sizeof(long))
                    *(p++) = 0;
                byte* b = (byte*)p;
                while (count-- > 0)
                    *(b++) = 0;
            }
            return block;
        }

        /// <summary>
        /// Returns non-zero on success, as HeapFree does.
        /// </summary>
        internal static int HeapFree(IntPtr heap, HeapFlag flags, void* block)
        {
            Marshal.FreeHGlobal((IntPtr)block);
            return 1;
        }

        internal static int GetLastError()
        {
            return Marshal.GetLastWin32Error();
        }

        internal static bool SwitchToThread()
        {
            return Thread.Yield();
        }
    }
}
