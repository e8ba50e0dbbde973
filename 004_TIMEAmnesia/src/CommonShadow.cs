/*
 * Manages one disk-backed stream as a pool of space handed out as ShadowSegment ranges. Two maps
 * parallel the stream position for position: _ownerMap records which segment owns each position
 * (null when free) and _useMap marks positions in use. SetLength keeps the stream and both maps at
 * the same length, which InternalTest checks. Segments come from appending (GetNewSpace) or from
 * reusing free runs (GetFreeSpace), and they can grow, shrink or be returned. Compact slides
 * segments toward the front to close gaps and then truncates. Whenever a segment's range changes,
 * the segment is given its new range through ReMap.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace TIME.Amnesia
{
    internal sealed class CommonShadow : IPackUpable
    {
        private DiskStream _stream;

        /// <summary>
        /// Owner of each stream position; null marks free space.
        /// </summary>
        private LinearMap<ShadowSegment> _ownerMap;
        private BooleanLinearMap _useMap;
        private IPackUpable _parent;
        private bool _isPackedUp;

        internal CommonShadow(IPackUpable parent, string address)
        {
            _parent = parent;
            // Both maps get this object's parent rather than this object, so their pack-up
            // requests go straight to that parent.
            _stream = new DiskStream(address);
            _ownerMap = new LinearMap<ShadowSegment>(_parent);
            _useMap = new BooleanLinearMap(_parent);
        }

        ~CommonShadow()
        {
            (this as IPackUpable).PackUp();
        }

        internal string Address
        {
            get
            {
                return _stream.Address;
            }
        }

        internal long Length
        {
            get
            { 
                return _stream.Length;
            }
        }

        /// <summary>
        /// New positions start free (false in the use map, null in the owner map); keeping all
        /// three lengths equal is what InternalTest checks.
        /// </summary>
        private void  SetLength(long length)
        {
 	        _stream.SetLength(length);
            _ownerMap.SetLength(length, null);
            _useMap.SetLength(length, false);
        }

        internal unsafe void Write(long position, byte* buffer, int count)
        {
            // position may equal Length, which allows writes that append at the end.
            if (position < 0 || count < 0 || position > _stream.Length)
                throw new AmnesiaException("Argument invalid");

            if (count == 0) return;

            _stream.Write(position, buffer, count);
        }

        internal unsafe int Read(byte* buffer, long position, int count)
        {
            return _stream.Read(buffer, position, count);
        }

        #region IPackUpable Members

        void IPackUpable.PackUp()
        {
            if (_isPackedUp) return;

            if (_parent != null)
            {
                _parent.PackUp();
            }
            else
                (this as IDisposable).Dispose();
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
        }

        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            try
            {
                (_ownerMap as IDisposable).Dispose();
                (_useMap as IDisposable).Dispose();
                _stream.Close();
            }
            catch { }
            _isPackedUp = true;
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Always appends at the end. For example, with a 100-byte stream, a request for 50 grows
        /// it to 150 and returns a segment covering [100,150).
        /// </summary>
        internal ShadowSegment GetNewSpace(long length, IPackUpable parent)
        {
            long addSpace = this.Length;
            SetLength(this.Length + length);
            ShadowSegment ss = new ShadowSegment(parent, this, addSpace, length);
            _ownerMap.SetValue(addSpace, length, ss);
            _useMap.SetValue(addSpace, length, true);
            return ss;
        }

        /// <summary>
        /// Get a list of segments filling free space
        /// </summary>
        internal List<ShadowSegment> GetFreeSpace(long length, IPackUpable parent)
        {
            List<ShadowSegment> grabbed = new List<ShadowSegment>();
            BooleanLinearMap.Zone useZone;
            long grabIt;
            int zoneInd = 0;
            // Takes free runs in stream order, claiming from the start of each run until length is
            // met. If free space runs out, the returned segments total less than length, and an
            // empty list comes back when nothing is free.
            while (length > 0 && zoneInd < _useMap.ZoneCount)
            {
                useZone = _useMap.GetZoneInd(zoneInd++);
                if (useZone._value == false)
                {
                    if (length <= useZone._size)
                        grabIt = length;
                    else
                        grabIt = useZone._size;
                    ShadowSegment grab = new ShadowSegment(parent, this, useZone._start, grabIt);
                    grabbed.Add(grab);
                    _ownerMap.SetValue(useZone._start, grabIt, grab);
                    _useMap.SetValue(useZone._start, grabIt, true);
                    length -= grabIt;
                }
            }
            return grabbed;
        }

        /// <summary>
        /// Marks the segment's range free in both maps, then calls ReMap on it with offset 0 and
        /// length 0.
        /// </summary>
        internal void ReturnSpace(ShadowSegment segment)
        {
            _ownerMap.SetValue(segment.SourceOffset, segment.Length, null);
            _useMap.SetValue(segment.SourceOffset, segment.Length, false);
            segment.ReMap(0, 0);
        }

        /// <summary>
        /// Returns the segment's resulting length, which can be smaller than requested when
        /// growing. Growth takes only the free run right after the segment, or extends the stream
        /// when the segment is the last zone. If the next run is owned, nothing changes.
        /// </summary>
        internal long ResizeSpace(ShadowSegment segment, long length)
        {
            if (length > segment.Length)
            {
                int zoneInd = _ownerMap.GetIndex(segment.SourceOffset);
                if (zoneInd < _ownerMap.ZoneCount - 1)
                {
                    LinearMap<ShadowSegment>.Zone nextZone = _ownerMap.GetZoneInd(zoneInd + 1);
                    if (nextZone._value == null)
                    {
                        long grabIt;
                        // Growth is capped at the end of the adjacent free run. For example, for a
                        // segment at 100 of length 10 followed by the free run [110,130), asking
                        // for 30 gives 30, and asking for 50 also gives 30.
                        if (segment.SourceOffset + length <= nextZone._start + nextZone._size)
                            grabIt = length;
                        else
                            grabIt = nextZone._start + nextZone._size - segment.SourceOffset;
                        _ownerMap.SetValue(segment.SourceOffset, grabIt, segment);
                        _useMap.SetValue(segment.SourceOffset, grabIt, true);
                        segment.ReMap(segment.SourceOffset, grabIt);
                    }
                }
                else
                {
                    SetLength(segment.SourceOffset + length);
                    _ownerMap.SetValue(segment.SourceOffset, length, segment);
                    _useMap.SetValue(segment.SourceOffset, length, true);
                    segment.ReMap(segment.SourceOffset, length);
                }
            }
            else
            {
                
                // Shrinking frees the tail. An equal length makes a zero-count SetValue, which
                // returns without changing anything.
                _ownerMap.SetValue(segment.SourceOffset + length, segment.Length - length, null);
                _useMap.SetValue(segment.SourceOffset + length, segment.Length - length, false);
                segment.ReMap(segment.SourceOffset, length);
            }
            return segment.Length;
        }

        internal void InternalTest()
        {
            if(_stream.Length != _useMap.Length || _stream.Length != _ownerMap.Length)
                throw new AmnesiaException("Length mismatched");
        }

        /// <summary>
        /// Checks that the owner zone at the segment's offset matches the segment exactly and that
        /// its whole range is marked used.
        /// </summary>
        internal void InternalTestSegment(ShadowSegment segment)
        {
            LinearMap<ShadowSegment>.Zone ownerZone = _ownerMap.GetZone(segment.SourceOffset);
            if (ownerZone._value != segment || ownerZone._start != segment.SourceOffset || ownerZone._size != segment.Length)
                throw new AmnesiaException("Segment mismatched");
            BooleanLinearMap.Zone useZone = _useMap.GetZone(segment.SourceOffset);
            if (!useZone._value || useZone._start + useZone._size < segment.SourceOffset + segment.Length)
                throw new AmnesiaException("Segment size mismatched");
        }

        /// <summary>
        /// Each pass finds the first free gap, moves one segment into it and advances pos past that
        /// segment. The loop ends when no gap remains or when the first gap runs to the end of the
        /// stream; then the stream and both maps are truncated to pos.
        /// </summary>
        internal void Compact()
        {
            long pos = 0;
            while (true)
            {
                //move empty space to front
                BooleanLinearMap.Zone zone = null;
                while (pos < _useMap.Length)
                {
                    zone = _useMap.GetZone(pos);
                    if (zone.Value == false) break;
                    pos += zone._size;
                }
                if (pos == _useMap.Length) break;
                long search = pos + zone._size;
                // The gap reaches the end of the stream, so only trailing free space is left, and
                // the truncation below cuts it off.
                if (search == _ownerMap.Length) break;
                //find largest fragment that fits
                LinearMap<ShadowSegment>.Zone ownerZone = null;
                LinearMap<ShadowSegment>.Zone test;
                while (search < _useMap.Length)
                {
                    test = _ownerMap.GetZone(search);
                    if (test._value != null)
                    {
                        // Picks the largest segment that fits in the gap; among segments of equal
                        // size, the later one wins.
                        if(test._size <= zone._size)
                        {
                            if (ownerZone == null || test._size >= ownerZone._size)
                                ownerZone = test;
                        }
                    }
                    search += test._size;
                }
                // If no segment fits, the zone right after the gap is taken and slides back by the
                // gap's size, overlapping its old place.
                if (ownerZone == null)
                    ownerZone = _ownerMap.GetZone(pos + zone._size);
                ShadowSegment segment = ownerZone._value;
                search = ownerZone._start;
                long segSize = segment.Length;
                // The old range is freed before the new one is claimed so that, when the two
                // overlap, the destination can be marked used.
                _useMap.SetValue(search, segSize, false);
                _ownerMap.SetValue(search, segSize, null);
                //move segment
                CopyStream(_stream, pos, _stream, search, segSize);
                segment.ReMap(pos, segSize);
                //mark as used
                _useMap.SetValue(pos, segSize, true);
                _ownerMap.SetValue(pos, segSize, segment);
                pos += segSize;
            }
            // remove unused
            _stream.SetLength(pos);
            _ownerMap.SetLength(pos, null);
            _useMap.SetLength(pos, false);
        }

        /// <summary>
        /// Copies count bytes in chunks of at most 8192, setting Position before each read and
        /// write. For example, 20000 bytes go as 8192, 8192 and 3616. A short read throws.
        /// </summary>
        private static void CopyStream(Stream destination, long destinationPosition,
            Stream source, long sourcePosition, long count)
        {
            const int bufferSize = 8192;
            int read;
            byte[] buffer = new byte[bufferSize];


            while (count > 0)
            {
                int iterSize;
                if (count > bufferSize)
                    iterSize = bufferSize;
                else
                    iterSize = (int)count;

                source.Position = sourcePosition;
                read = source.Read(buffer, 0, iterSize);

                if (read != iterSize)
                    throw new Exception("");

                destination.Position = destinationPosition;
                destination.Write(buffer, 0, read);

                count -= read;
                sourcePosition += read;
                destinationPosition += read;
            }
        }
    }
}
