/*
 * Backs a stream with a file through DiskStream and keeps a BooleanLinearMap that marks which byte
 * ranges hold real data. Opening for Read or ReadWrite marks the file's existing length as
 * present, while Write-only access starts with an empty map. Writes mark their range true, and
 * SetLength applies the new length to the file and to the map, with false as the value. Reads copy
 * only from ranges marked true and step over false ranges, leaving those buffer bytes untouched.
 * The reported Length is the map's length, and pack-up requests go to the parent when there is
 * one.
 */
using System;
using System.IO;

namespace TIME.Amnesia
{
    internal sealed unsafe class DiskShadow : IShadow, IPackUpable, IDisposable
    {
        // The data
        private DiskStream _stream;
        private BooleanLinearMap _dataMap;

        // Packable
        private IPackUpable _parent;
        private bool _isPackedUp;

        internal DiskShadow(IPackUpable parent, string address, FileAccess access)
        {
            _parent = parent;

            _dataMap = new BooleanLinearMap(_parent);
            _stream = new DiskStream(address, access);

            switch (access)
            {
                case FileAccess.ReadWrite:
                case FileAccess.Read:
                    {
                        _dataMap.SetLength(_stream.Length, true);
                        break;
                    }
                case FileAccess.Write:
                    {
                        break;
                    }
                default:
                    {
                        throw new AmnesiaException("Invalid file access mode");
                    }
            }
        }

        ~DiskShadow()
        {
            ((IPackUpable)this).PackUp();
        }

        bool IShadow.CanRead
        {
            get { return _stream.CanRead; }
        }

        bool IShadow.CanWrite
        {
            get { return _stream.CanWrite; }
        }

        BooleanLinearMap IShadow.DataMap
        {
            get { return _dataMap; }
        }

        long IShadow.Length
        {
            // Length follows the map rather than the file.
            get { return _dataMap.Length; }
        }

        void IShadow.SetLength(long length)
        {
            // Resizing is refused when the file is not writable.
            if (!_stream.CanWrite)
            {
                throw new AmnesiaException(" Cannot SetLength shadow is read only");
            }

            _stream.SetLength(length);

            // The change is applied to the file and to the map, passing false as the map value.
            _dataMap.SetLength(length, false);
        }

        void IShadow.Write(long position, byte* buffer, int count)
        {
            if (count == 0)
            {
                return;
            }

            _stream.Write(position, buffer, count);
            // Marks the written range as holding data, so later reads copy it from the file
            // instead of skipping it.
            _dataMap.SetValue(position, count, true);
        }

        /// <summary>
        /// Walks the map zone by zone from position. For example, with [0,100) true and [100,200)
        /// false, reading 30 bytes at 90 copies 10 bytes from the file, skips 20, and returns 30
        /// while leaving buffer[10..30) unchanged.
        /// </summary>
        int IShadow.Read(byte* buffer, long position, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            if (position + count > _dataMap.Length)
            {
                count = (int)(_dataMap.Length - position);
            }
            long origPosition = position;

            int sizeNeed;
            int sizeRead;

            int zoneIndex = _dataMap.GetIndex(position);

            while (count > 0)
            {
                BooleanLinearMap.Zone zone = _dataMap.GetZoneInd(zoneIndex);

                // Each pass is limited to the end of the current zone, so a single file read never
                // spans a present and an absent range.
                if (position + count <= zone._start + zone._size)
                {
                    sizeNeed = count;
                }
                else
                {
                    sizeNeed = (int)(zone._start + zone._size - position);
                }

                if (zone._value == false)
                {
                    // we have to skip
                    count -= sizeNeed;
                    position += sizeNeed;
                    buffer += sizeNeed;
                    zoneIndex++;
                    continue;
                }

                sizeRead = _stream.Read(buffer, position, sizeNeed);

                count -= sizeRead;
                position += sizeRead;
                buffer += sizeRead;
                zoneIndex++;

                // A short read from the file ends the loop, and the return value counts only the
                // bytes covered so far.
                if (sizeRead != sizeNeed)
                {
                    break;
                }
            }


            return (int)(position - origPosition);
        }

        void IPackUpable.PackUp()
        {
            if (_isPackedUp)
            {
                return;
            }

            // With a parent set, the parent's pack-up takes over; for an AmnesiaStream parent that
            // disposes the whole stream, which in turn disposes this shadow.
            if (_parent != null)
            {
                _parent.PackUp();
                return;
            }

            ((IDisposable)this).Dispose();
        }

        IPackUpable IPackUpable.Parent
        {
            get { return _parent; }
        }

        bool IPackUpable.IsPackedUp
        {
            get { return _isPackedUp; }
        }

        void IPackUpable.SetParent(IPackUpable parent)
        {
            _parent = parent;
            ((IPackUpable)_dataMap).SetParent(parent);
        }

        /// <summary>
        /// Closing errors are swallowed so the object is still marked packed up and its finalizer
        /// suppressed.
        /// </summary>
        void IDisposable.Dispose()
        {
            try
            {
                _stream.Close();
                ((IDisposable)_dataMap).Dispose();
            }
            catch { }

            _isPackedUp = true;
            GC.SuppressFinalize(this);
        }
    }
}
