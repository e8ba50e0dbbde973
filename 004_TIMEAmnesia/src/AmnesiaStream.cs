/*
 * Presents a seekable byte stream whose contents sit in in-memory windows, each covering one
 * address range, with a shadow (a disk file or one handed out by ShadowManager) as the backing
 * store. Reads and writes use SetCurrentWindow to find or create the window that covers a
 * position, copy bytes into or out of it, and record access counts for the current window.
 * ReturnWindowZone writes a window back to the shadow and hands it to WindowManager; Flush, Close,
 * SetLength and the auto-swap steps all go through it. AmnesiaStats and the manager's
 * active-stream list follow window and length changes. A null _shadow marks the stream as closed,
 * and every public entry point checks for it.
 */
using System;
using System.IO;

namespace TIME.Amnesia
{
    public sealed unsafe class AmnesiaStream : System.IO.Stream, IPackUpable, IDisposable
    {
        private string _filename = "";

        private long _position;

        /// <summary>
        /// Splits the stream's address space into zones whose value is either a loaded Window or
        /// null for an unloaded range; the constructors set its length with null values, so no
        /// range starts loaded.
        /// </summary>
        internal LinearMap<Window> _windowMap;
        /// <summary>
        /// Cached zone of the most recent access; Read and Write reuse it while the position falls
        /// inside it and it still holds a window, and ReturnWindowZone resets it to null when that
        /// window goes back.
        /// </summary>
        internal LinearMap<Window>.Zone _currentZone = null;
        internal IShadow _shadow;
        /// <summary>
        /// Count of loaded windows; the moves from 0 to 1 and from 1 to 0 add the stream to, and
        /// remove it from, AmnesiaStreamManager._activeStreams.
        /// </summary>
        internal int _windowCount;
        internal long _memoryFootPrint;
        internal ulong _id;

        /// <summary>
        /// Logical length; it can run ahead of the shadow's length, which only grows when a window
        /// is returned or the file is opened.
        /// </summary>
        internal long _length = 0;

        // auto swapping
        internal long _autoSwapInPoint = 0;
        /// <summary>
        /// Byte counts within the current window; when the bytes accessed since SetCurrentWindow
        /// cross them, Read and Write trigger swap-out and swap-in; SetCurrentWindow recomputes
        /// them from the window's address size.
        /// </summary>
        internal long _autoSwapOutPoint = 0;

        // windows use mode
        internal long _lastWindowStart = -1;
        /// <summary>
        /// Start and size of the previous and current windows, with -1 meaning none yet; UseMode
        /// compares them to classify the access pattern.
        /// </summary>
        internal long _lastWindowSize = 0;
        internal long _currentWindowStart = -1;
        internal long _currentWindowSize = 0;
        internal long _currentWindowGetAge = 0;
        internal bool _currentWindowRead = false;
        internal bool _currentWindowWrite = false;
        internal long _currentWindowAccessCount = 0;
        /// <summary>
        /// Reset to zero each time SetCurrentWindow switches window, so the auto-swap thresholds
        /// are measured per window.
        /// </summary>
        internal long _currentWindowAccessBytes = 0;

        bool _isPackedUp = false;

        /// <summary>
        /// Registers first, which assigns _id, then takes its backing store from ShadowManager; the
        /// length starts at zero.
        /// </summary>
        public AmnesiaStream()
        {
            AmnesiaStreamManager.RegisterStream(this);
            _windowMap = new LinearMap<Window>(this);
            _shadow = ShadowManager.GetShadow(this);
        }

        public AmnesiaStream(string filename)
        {
            AmnesiaStreamManager.RegisterStream(this);
            _windowMap = new LinearMap<Window>(this);
            // Opens the file read-write; the stream length and the window map length both come
            // from the shadow's length.
            _shadow = new DiskShadow(this, filename, FileAccess.ReadWrite);
            _filename = filename;
            _length = _shadow.Length;
            _windowMap.SetLength(_length, null);
        }

        public AmnesiaStream(string filename,FileAccess access)
        {
            AmnesiaStreamManager.RegisterStream(this);
            _windowMap = new LinearMap<Window>(this);
            // Same as the constructor above, except that the caller chooses the file access, which
            // DiskShadow rejects if it is not Read, Write or ReadWrite.
            _shadow = new DiskShadow(this, filename, access);
            _filename = filename;
            _length = _shadow.Length;
            _windowMap.SetLength(_length, null);
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization; it
        /// reaches Dispose through PackUp.
        /// </summary>
        ~AmnesiaStream()
        {
            ((IPackUpable)this).PackUp();
        }

        public string Name
        {
            get
            {
                return _filename;
            }
        }

        public bool IsOpen
        {
            get
            {
                return (_shadow != null);
            }
        }

        public override bool CanRead
        {
            get
            {
                return (_shadow != null && _shadow.CanRead);
            }
        }

        public override bool CanSeek
        {
            get 
            { 
                return (_shadow != null);
            }
        }

        public override bool CanWrite
        {
            get 
            {
                return (_shadow != null && _shadow.CanWrite);
            }
        }

        /// <summary>
        /// Writes back and releases every loaded window, walking zone indices downward;
        /// SwapOutAllWindows instead re-reads the same index after each return.
        /// </summary>
        public override void Flush()
        {
            LinearMap<Window>.Zone zone;

            for (int i = _windowMap.ZoneCount - 1; i >= 0; i--)
            {
                zone = _windowMap.GetZoneInd(i);
                if (zone._value != null)
                {
                    ReturnWindowZone(zone);
                }
            }

            _currentZone = null;
        }

        public override long Length
        {
            get 
            {
                if (_shadow == null)
                {
                    return 0;
                }

                return _length;
            }
        }

        public override long Position
        {
            get
            {
                if (_shadow == null)
                {
                    return 0;
                }

                return _position;
            }
            set
            {
                if (_shadow == null)
                {
                    throw new AmnesiaException("Data Stream closed");
                }
                // Allows the position to equal _length, which is end of stream, but setting the
                // position can never extend the stream; only Write and SetLength do that.
                if (value < 0 || value > _length)
                {
                    throw new AmnesiaException("Position invalid");
                }
                _position = value;
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            // Turns the offset into an absolute position; for example, with length 100 and
            // position 40, Seek(-10, Current) gives 30, while Seek(5, End) gives 105, which fails
            // the range check below.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    break;
                case SeekOrigin.Current:
                    offset = _position + offset;
                    break;
                case SeekOrigin.End:
                    offset = _length + offset;
                    break;
                default:
                    throw new AmnesiaException("Origin invalid");
            }

            if (offset < 0 || offset > _length)
            {
                throw new AmnesiaException("Position invalid");
            }
            _position = offset;
            return offset;
        }

        public override void SetLength(long value)
        {
            if (value < 0)
            {
                throw new AmnesiaException("Length invalid");
            }
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }
            if (value == _length)
            {
                return;
            }
            // Every window is flushed before the resize, so no loaded window can straddle the new
            // end.
            Flush();

            // Only shrinking is applied to the shadow here; when the stream grows,
            // ReturnWindowZone extends the shadow the next time a window is written back.
            if (_shadow.Length > value)
            {
                _shadow.SetLength(value);
            }
            if (_position > value)
            {
                _position = value;
            }
            _windowMap.SetLength(value, null);

            // update stats
            AmnesiaStats._addressSpace += value - _length;
            if (_windowCount > 0)
            {
                AmnesiaStats._activeAddressSpace += value - _length;
            }

            _length = value;

            // check stream wide last window stat
            if (_lastWindowStart + _lastWindowSize > _length)
            {
                if (_lastWindowStart > _length)
                {
                    _lastWindowStart = 0;
                    _lastWindowSize = 0;
                }
                else
                {
                    _lastWindowSize = _length - _lastWindowStart;
                }
            }
        }

        public override void Close()
        {
            // Returning early when the shadow is null makes a second Close do nothing.
            if (_shadow == null)
            {
                return;
            }

            // Flushes before disposing the shadow, so the data in windows reaches the backing
            // store before it closes.
            Flush();
            _shadow.Dispose();
            ((IDisposable)_windowMap).Dispose();
            _shadow = null;
            _windowMap = null;

            // update stats
            AmnesiaStats._addressSpace -= _length;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (offset < 0 || count < 0 || offset + count > buffer.Length)
            {
                throw new AmnesiaException(" Argument invalid");
            }

            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            // Pins the managed array so the pointer-based Read can copy into it; Position advances
            // only by the bytes actually read, which may be fewer than count near the end.
            fixed (byte* ptr = buffer)
            {
                int x = Read(ptr + offset, _position, count);
                _position += x;
                return x;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (offset + count > buffer.Length || offset < 0 || count < 0)
            {
                throw new AmnesiaException(" Argument invalid");
            }

            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            // The pointer-based Write extends the stream when the data runs past _length, so
            // Position can end beyond the old length.
            fixed (byte* ptr = buffer)
            {
                Write(_position, ptr + offset, count);
                _position += count;
            }
        }

        #region wayFast

        /// <summary>
        /// Reads at an absolute position without touching Position; the bytes are copied raw into
        /// the local in machine byte order, and the range check demands all 8 bytes lie inside the
        /// stream.
        /// </summary>
        public double ReadDouble(long position)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }
            if (position < 0 || position + 8 > _length)
            {
                throw new AmnesiaException("Position is invalid");
            }
            double x;
            if (Read((byte*)(&x), position, 8) != 8)
            {
                throw new AmnesiaException("Could not read double");
            }
            return x;
        }

        /// <summary>
        /// Has no range check, unlike the readers; a write past the end grows the stream through
        /// the pointer-based Write, and the same holds for every typed writer below.
        /// </summary>
        public void Write(long position, double value)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            Write(position, (byte*)(&value), 8);
        }

        public float ReadFloat(long position)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }
            if (position < 0 || position + 4 > _length)
            {
                throw new AmnesiaException("Position is invalid");
            }
            float x;
            if (Read((byte*)(&x), position, 4) != 4)
            {
                throw new AmnesiaException("Could not read float");
            }
            return x;
        }

        public void Write(long position, float value)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            Write(position, (byte*)(&value), 4);
        }

        public int ReadInt(long position)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }
            if (position < 0 || position + 4 > _length)
            {
                throw new AmnesiaException("Position is invalid");
            }
            int x;
            if (Read((byte*)(&x), position, 4) != 4)
            {
                throw new AmnesiaException("Could not read float");
            }
            return x;
        }

        public void Write(long position, int value)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            Write(position, (byte*)(&value), 4);
        }

        /// <summary>
        /// Same pattern as the typed readers above, with a one-byte range check, so position must
        /// be less than _length.
        /// </summary>
        public byte ReadByte(long position)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }
            if (position < 0 || position + 1 > _length)
            {
                throw new AmnesiaException("Position is invalid");
            }
            byte x;
            if (Read(&x, position, 1) != 1)
            {
                throw new AmnesiaException("Could not read byte");
            }
            return x;
        }

        public void Write(long position, byte value)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            Write(position, &value, 1);
        }

        public long ReadLong(long position)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }
            if (position < 0 || position + 8 > _length)
            {
                throw new AmnesiaException("Position is invalid");
            }
            long x;
            if (Read((byte*)(&x), position, 8) != 8)
            {
                throw new AmnesiaException("Could not read long");
            }
            return x;
        }

        public void Write(long position, long value)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            Write(position, (byte*)(&value), 8);
        }

        public short ReadShort(long position)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }
            if (position < 0 || position + 2 > _length)
            {
                throw new AmnesiaException("Position is invalid");
            }
            short x;
            if (Read((byte*)(&x), position, 2) != 2)
            {
                throw new AmnesiaException("Could not read short");
            }
            return x;
        }

        public void Write(long position, short value)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            Write(position, (byte*)(&value), 2);
        }

        public ushort ReadUshort(long position)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }
            if (position < 0 || position + 2 > _length)
            {
                throw new AmnesiaException("Position is invalid");
            }
            ushort x;
            if (Read((byte*)(&x), position, 2) != 2)
            {
                throw new AmnesiaException("Could not read ushort");
            }
            return x;
        }

        public void Write(long position, ushort value)
        {
            if (_shadow == null)
            {
                throw new AmnesiaException("Data Stream closed");
            }

            Write(position, (byte*)(&value), 2);
        }

        #endregion

        #region manualwindow

        /// <summary>
        /// Returns a loaded zone and then re-reads the same index rather than advancing; the index
        /// moves only past zones with no window, so the loop ends once no loaded window is left.
        /// </summary>
        public void SwapOutAllWindows()
        {
            if (_shadow == null)
            {
                return;
            }

            LinearMap<Window>.Zone zone;
            int i = 0;
            while (i < _windowMap.ZoneCount)
            {
                zone = _windowMap.GetZoneInd(i);
                if (zone._value == null)
                {
                    i++;
                    continue;
                }

                ReturnWindowZone(zone);
            }

            _currentZone = null;
        }

        /// <summary>
        /// Finds the zone that holds this exact window by a linear scan and returns the memory size
        /// that ReturnWindowZone freed; it throws if the window belongs to no zone of this stream.
        /// </summary>
        internal int ReturnWindow(Window window)
        {
            for (int i = 0; i < _windowMap.ZoneCount; i++)
            {
                if (_windowMap.GetZoneInd(i)._value == window)
                {
                    return ReturnWindowZone(_windowMap.GetZoneInd(i));
                }
            }

            throw new AmnesiaException("Window not found");
        }

        #endregion

        #region headStuff

        /// <summary>
        /// Classifies access from the current and previous windows; for example, previous [0,64K)
        /// and current starting at 64K is LinearForward, and previous starting at 128K with current
        /// [64K,128K) is LinearReverse.
        /// </summary>
        internal AmnesiaStreamUseMode UseMode
        {
            get
            {
                if (_currentWindowStart == -1)
                {
                    return AmnesiaStreamUseMode.Unknown;
                }

                // With only one window seen so far, the pattern is guessed from where that window
                // lies: at offset 0 it counts as forward, and ending at _length it counts as
                // reverse.
                if (_lastWindowStart == -1)
                {
                    if (_currentWindowStart == 0)
                    {
                        return AmnesiaStreamUseMode.LinearForward;
                    }
                    else if (_currentWindowStart + _currentWindowSize == _length)
                    {
                        return AmnesiaStreamUseMode.LinearReverse;
                    }
                    else
                    {
                        return AmnesiaStreamUseMode.Other;
                    }
                }

                if (_lastWindowStart + _lastWindowSize == _currentWindowStart)
                {
                    return AmnesiaStreamUseMode.LinearForward;
                }

                if (_lastWindowStart == _currentWindowStart + _currentWindowSize)
                {
                    return AmnesiaStreamUseMode.LinearReverse;
                }

                // Reusing the same window again is judged by its place in the stream, in the same
                // way as the single-window case.
                if (_lastWindowStart == _currentWindowStart)
                {
                    if (_currentWindowStart == 0)
                    {
                        return AmnesiaStreamUseMode.LinearForward;
                    }
                    else if (_currentWindowStart + _currentWindowSize == _length)
                    {
                        return AmnesiaStreamUseMode.LinearReverse;
                    }
                    else
                    {
                        return AmnesiaStreamUseMode.Other;
                    }
                }

                return AmnesiaStreamUseMode.Other;
            }
        }

        /// <summary>
        /// Preloads the zone after the one holding position, creating a window for it if needed and
        /// filling it from the shadow unless its data is already taken; the last zone has no
        /// successor.
        /// </summary>
        private void SwapInNextWindow(long position)
        {
            int zoneInd;
            LinearMap<Window>.Zone zone = null;

            zoneInd = _windowMap.GetIndex(position);
            if (zoneInd == _windowMap.ZoneCount - 1)
            {
                return; // no next window
            }

            zone = _windowMap.GetZoneInd(zoneInd + 1);
            if (zone._value == null)
            {
                zone = AddWindowZone(zone._start);
            }

            if (zone != null)
            {
                if (!zone._value._dataTaken)
                {
                    zone._value.FromShadow(_shadow, zone._start);
                }
            }
        }

        /// <summary>
        /// Writes back every loaded window in zones before the current one, leaving the current and
        /// later windows loaded; with no current zone, every window is swapped out instead.
        /// </summary>
        internal void SwapOutOldWindows()
        {
            if (_currentZone != null)
            {
                int index = _windowMap.GetIndex(_currentZone._start);

                while (index > 0)
                {
                    index--;
                    LinearMap<Window>.Zone zone = _windowMap.GetZoneInd(index);
                    if (zone._value != null)
                    {
                        ReturnWindowZone(zone);
                    }
                }
            }
            else
            {
                SwapOutAllWindows();
            }
        }

        /// <summary>
        /// Makes the zone at address current, creating its window if needed, moves the previous
        /// current-window figures into the last-window fields, resets the per-window counters, and
        /// derives new auto-swap thresholds from the window's address size.
        /// </summary>
        private LinearMap<Window>.Zone SetCurrentWindow(long address)
        {            
            LinearMap<Window>.Zone result = _windowMap.GetZone(address);
            
            if (result._value == null)
            {
                result = AddWindowZone(address);
            }

            // The check on -1 keeps the last-window fields at -1 on the very first call, which
            // UseMode relies on.
            if (_currentWindowStart != -1)
            {
                _lastWindowStart = _currentWindowStart;
                _lastWindowSize = _currentWindowSize;
            }
            _currentWindowStart = result._start;
            _currentWindowSize = result._size;
            _currentWindowGetAge = WindowManager.GetTime();
            _currentWindowRead = false;
            _currentWindowWrite = false;
            _currentWindowAccessCount = 0;
            _currentWindowAccessBytes = 0;

            _autoSwapInPoint = WindowManager.GetAuotSwapInPoint(result._value.AddressSize);
            _autoSwapOutPoint = WindowManager.GetAuotSwapOutPoint(result._value.AddressSize);

            _currentZone = result;
            
            return result;
        }

        /// <summary>
        /// Picks a window size no larger than WindowManager's maximum and no larger than the
        /// stretch from the aligned start to the zone's end. For example, with a maximum of 65536,
        /// address 70000 and zone [60000,80000), startAddress is 65536 and the requested size is
        /// 80000-65536 = 14464.
        /// </summary>
        private LinearMap<Window>.Zone AddWindowZone(long address)
        {
            LinearMap<Window>.Zone zone = _windowMap.GetZone(address);
            int maxSize = WindowManager.GetWindowSize();
            long startAddress = address / maxSize * maxSize;
            Window w;

            if (zone._size >= maxSize)
            {
                w = WindowManager.GetWindow(this, maxSize);
            }
            else if (zone._size <= zone._start + zone._size - startAddress)
            {
                w = WindowManager.GetWindow(this, (int)zone._size);
            }
            else
            {
                w = WindowManager.GetWindow(this, (int)(zone._start + zone._size - startAddress));
            }

            if (w == null)
            {
                throw new AmnesiaException("Cannot create window (Out of memory)");
            }

            // Realigns to the size actually handed back; if the window is 14464 bytes long,
            // 70000/14464*14464 = 57856, which is clamped up to the zone start 60000.
            startAddress = address / w._length * w._length;
            
            if (startAddress < zone._start)
            {
                startAddress = zone._start;
            }

            // Trims the window's address size so it never reaches past the zone's end; in the
            // example, 60000+14464 ≤ 80000, so it keeps 14464 and covers [60000,74464), which
            // contains 70000.
            if (startAddress + w._length <= zone._start + zone._size)
            {
                w.SetAddressSize(w._length);
            }
            else
            {
                w.SetAddressSize((int)(zone._start + zone._size - startAddress));
            }

            AmnesiaStats._usedSpace += w.AddressSize;
            // SetValue returns the zone that now holds w, and callers use that zone rather than
            // the one looked up at the start.
            zone = _windowMap.SetValue(startAddress, w.AddressSize, w);
            _windowCount++;
            _memoryFootPrint += w._length;

            // The first loaded window makes the stream active and adds its whole length to the
            // active address space.
            if (_windowCount == 1)
            {
                AmnesiaStreamManager._activeStreams.Add(this);
                AmnesiaStats._activeAddressSpace += _length;
            }
            return zone;
        }

        /// <summary>
        /// Writes a window back and releases it, returning its memory size. The sizes are read up
        /// front because the window is handed to WindowManager before the map range is cleared.
        /// </summary>
        private int ReturnWindowZone(LinearMap<Window>.Zone windowZone)
        {
            Window window = windowZone._value;
            int memSize = window._length;
            int addressSize = window.AddressSize;

            // Grows the shadow to the logical length first, so that ToShadow can write into space
            // that SetLength or Write added in memory.
            if (_shadow.Length < _length)
            {
                _shadow.SetLength(_length);
            }

            window.ToShadow(_shadow, windowZone._start);

            AmnesiaStats._usedSpace -= window.AddressSize;
            // Checked before the decrement, so this branch runs when the last loaded window is
            // about to go.
            if (_windowCount == 1)
            {
                AmnesiaStreamManager._activeStreams.Remove(this);
                AmnesiaStats._activeAddressSpace -= _length;
            }
            WindowManager.ReturnWindow(window);
            _memoryFootPrint -= memSize;
            _windowCount--;

            if (windowZone == _currentZone)
            {
                _currentZone = null;
            }
            // Clears the range the window covered, so the next access to it creates a fresh
            // window.
            _windowMap.SetValue(windowZone._start, addressSize, null);

            return memSize;
        }

        #endregion

        #region ReadWrite

        /// <summary>
        /// FAST READ
        /// </summary>
        private int Read(byte* buffer, long position, int count)
        {
            // Clips the request to the stream's end; for example, with length 100, position 96 and
            // count 10, only 6 bytes are read.
            if (position + count > _length)
            {
                count = (int)(_length - position);
            }
            if (count == 0)
            {
                return 0;
            }

            long origPosition = position;            
            Window w = null;

            while (count > 0)
            {
                // Switches window only when the cached zone is missing, unloaded, or does not
                // contain position; otherwise the loop stays on the fast path.
                if (_currentZone == null || _currentZone._start > position || position >= _currentZone._start + _currentZone._size || _currentZone._value == null)
                {
                    SetCurrentWindow(position);
                }

                w = _currentZone._value;

                // Window data is pulled from the shadow lazily, on the first read that reaches the
                // window.
                if (!w._dataTaken)
                {
                    w.FromShadow(_shadow, _currentZone._start);
                }

                int size = 0;
                // Limits each copy to the window's address span; a request that crosses a window
                // boundary takes several passes through the loop.
                if (position + count <= _currentZone._start + w.AddressSize)
                {
                    size = count;
                }
                else
                {
                    size = (int)(_currentZone._start + w.AddressSize - position);
                }

                int x;
                x = w.Read(buffer, (int)(position - _currentZone._start), size);
                w._age = WindowManager.GetTime();
                position += x;
                buffer += x;
                count -= x;
                _currentWindowRead = true;
                _currentWindowAccessCount++;
                _currentWindowAccessBytes += x;

                // A short copy from the window ends the loop, and the method returns only what was
                // really copied.
                if (x < size)
                {
                    break;
                }
            }

            count = (int)(position - origPosition);

            // auto Swapping

            if (_currentWindowAccessBytes - count <= _autoSwapOutPoint && _autoSwapOutPoint < _currentWindowAccessBytes)
            {
                SwapOutOldWindows();
            }

            if (_currentWindowAccessBytes - count <= _autoSwapInPoint && _autoSwapInPoint < _currentWindowAccessBytes)
            {
                // The next window is chosen relative to the call's starting position, not its end.
                SwapInNextWindow(origPosition);
            }

            // return

            return count;
        }

        /// <summary>
        /// FAST WRITE
        /// </summary>
        private void Write(long position, byte* buffer, int count)
        {
            if (count == 0)
            {
                return;
            }

            long origPosition = position;
            int size;
            Window w = null;

            // Grows the stream before copying; SetLength flushes every window first, so the loop
            // below works on freshly created windows.
            if (position + count > _length)
            {
                SetLength(position + count);
            }

            while (count > 0)
            {
                if (_currentZone == null || _currentZone._start > position || position >= _currentZone._start + _currentZone._size || _currentZone._value == null)
                {
                    SetCurrentWindow(position);
                }

                w = _currentZone._value;

                // Splits the write at window boundaries like Read; unlike Read, this loop does not
                // fetch window data from the shadow before copying.
                if (position + count <= _currentZone._start + w.AddressSize)
                {
                    size = count;
                }
                else
                {
                    size = (int)(_currentZone._start + w.AddressSize - position);
                }

                w.Write((int)(position - _currentZone._start), buffer, size);                
                position += size;
                buffer += size;
                count -= size;

                _currentWindowWrite = true;
                _currentWindowAccessCount++;
                _currentWindowAccessBytes += size;
            }

            count = (int)(position - origPosition);

            // auto Swapping

            if (_currentWindowAccessBytes - count <= _autoSwapOutPoint && _autoSwapOutPoint < _currentWindowAccessBytes)
            {
                SwapOutOldWindows();
            }
        }

        #endregion

        #region packable

        /// <summary>
        /// Lets the finalizer and the cleaning agent share one idempotent shutdown path through
        /// Dispose.
        /// </summary>
        void IPackUpable.PackUp()
        {
            if (_isPackedUp)
            {
                return;
            }

            Dispose();
        }

        IPackUpable IPackUpable.Parent
        {
            get { return null; }
        }

        bool IPackUpable.IsPackedUp
        {
            get { return _isPackedUp; }
        }

        void IPackUpable.SetParent(IPackUpable parent)
        {
            //no action
        }

        #endregion

        /// <summary>
        /// Exceptions from Close are swallowed, so unregistering and suppressing the finalizer
        /// still happen; a later PackUp does nothing once _isPackedUp is set.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Close();
            }
            catch
            {
            }
            _currentZone = null;
            _isPackedUp = true;
            AmnesiaStreamManager.UnRegisterStream(_id);
            GC.SuppressFinalize(this);
        }
    }
}
