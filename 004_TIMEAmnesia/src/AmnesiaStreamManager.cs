/*
 * Keeps a static registry of every stream and of streams that hold loaded windows, both lists
 * built on a single CleaningAgent. Streams register in their constructor, getting sequential ids,
 * and unregister from Dispose; every registry change is made while holding the lock on _streams.
 * When the agent raises OnPackUp, all streams are disposed, then WindowManager and ShadowManager
 * are packed up. Memory settings are forwarded to WindowManager.
 */
using System;

namespace TIME.Amnesia
{
    public static class AmnesiaStreamManager
    {
        internal static AmnesiaStreamList _streams;
        internal static AmnesiaStreamList _activeStreams;
        internal static CleaningAgent _cleaner;
        /// <summary>
        /// 512 × 1024 × 1024 = 536870912 bytes; SetMemoryLimit forwards to WindowManager and leaves
        /// this field unchanged.
        /// </summary>
        internal static int _memoryLimit = 512 * 1024 * 1024;

        static AmnesiaStreamManager()
        {
            _cleaner = new CleaningAgent();
            _streams = new AmnesiaStreamList(_cleaner);
            _activeStreams = new AmnesiaStreamList(_cleaner);
            _cleaner.OnPackUp += new EventHandler(PackUp);
        }

        public static void SwapOutAllWindows()
        {
            AmnesiaStream sta;
            lock (_streams)
            {
                for (int i = 0; i < _streams.Count; i++)
                {
                    sta = _streams[i];
                    // Null entries are dropped, and i is decremented so that the entry shifted
                    // into this slot is still visited.
                    if (sta == null)
                    {
                        _streams.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        sta.SwapOutAllWindows();
                    }
                }
            }

            WindowManager.DetectUseMode();
        }

        public static long MemoryFootPrint
        {
            get
            {
                return WindowManager._memoryFootprint;
            }
        }

        public static void SetMemoryLimit(int memoryLimit)
        {
            WindowManager.SetMemoryLimit(memoryLimit);
        }

        public static int MemoryLimit
        {
            get
            {
                return _memoryLimit;
            }
        }

        public static bool InternalTestUseModeMany()
        {
            return true;
        }

        /// <summary>
        /// Adds AmnesiaStream to _streams collection
        /// </summary>
        /// <param name="stream"> Stream to add to _streams</param>
        internal static void RegisterStream(AmnesiaStream stream)
        {
            lock (_streams)
            {
                // Ids are issued inside the lock, so two streams registering at once cannot get
                // the same value.
                stream._id = AmnesiaStreamManager.GetStreamId();
                _streams.Add(stream);
                AmnesiaStats._streamsProduced++;
            }
        }

        internal static void UnRegisterStream(ulong id)
        {
            lock (_streams)
            {
                if (_streams.Contains(id))
                {
                    _streams.Remove(id);
                }
            }
        }

        private static ulong _streamId = 0;

        /// <summary>
        /// Returns the new Id
        /// </summary>
        private static ulong GetStreamId()
        {
            // Post-increment means the first id is 0; it is only called from RegisterStream while
            // the lock is held.
            return _streamId++;
        }

        private static void PackUp(object sender, EventArgs e)
        {
            PackUp();
            WindowManager.PackUp();
            ShadowManager.PackUp();
        }

        /// <summary>
        /// Disposing a stream unregisters it on the same thread, and the lock is reentrant, so the
        /// list can shrink during the loop; i only advances when the count stayed the same.
        /// </summary>
        private static void PackUp()
        {
            lock (_streams)
            {
            try
            {
                for (int i = 0; i < _streams.Count; )
                {
                    int j = _streams.Count;
                    try
                    {
                        _streams[i].Dispose();
                    }
                    catch { }
                    if (_streams.Count == j)
                    {
                        i++;
                    }
                }
                ((IDisposable)_streams).Dispose();
            }
            catch { }
            }
        }

        public static void KillWeekReferances()
        {
            lock (_streams)
            {
                _streams.RemoveDead();
                _activeStreams.RemoveDead();
            }
        }

        public static void MinimiseShadowFiles()
        {
            ShadowManager.CompactShadowFiles();
        }

    }
}
