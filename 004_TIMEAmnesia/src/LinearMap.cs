/*
 * Stores a value for every position of [0, Length) as a sorted list of zones, each a start, a size
 * and one value, so a long run of equal values costs one entry. _lastZoneIndex is both a search
 * hint and the working index. GetIndex moves it to the zone it finds, and SetValue edits the zones
 * around it and leaves it on the zone holding the range's start, so even reads change state. The
 * map and its zones share a parent: PackUp is passed up to the parent when one is set, and
 * otherwise the object disposes itself.
 */
using System;
using System.Collections.Generic;

namespace TIME.Amnesia
{
    /// <summary>
    /// Covers [0, Length) with zones sorted by start that touch each other and never overlap.
    /// Neighbouring zones never hold equal values (null equals null): SetValue and SetLength
    /// merge them. Same algorithm as BooleanLinearMap, for any value type.
    /// </summary>
    public sealed class LinearMap<T> : IPackUpable
    {
        private long _length;
        private List<Zone> _zoneList = new List<Zone>();
        /// <summary>
        /// Index of the zone last found or edited; it is reset to 0 whenever zones are removed
        /// wholesale, so it never points past the end of the list.
        /// </summary>
        private int _lastZoneIndex;
        private IPackUpable _parent;
        private bool _isPackedUp;

        public LinearMap() { }

        /// <summary>
        /// Zones created from now on carry this parent; SetParent also updates zones that already
        /// exist.
        /// </summary>
        internal LinearMap(IPackUpable parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Runs only when Dispose has not suppressed it, and hands over to PackUp.
        /// </summary>
        ~LinearMap()
        {
            (this as IPackUpable).PackUp();
        }

        public long Length
        {
            get { return _length; }
        }

        public void SetLength(long length, T value)
        {
            if (length < 0)
                throw new AmnesiaException("Length less than zero");
            if (length == _length) return;
            if (length == 0)
            {
                // A map of length 0 keeps no zones at all; each zone is disposed before the list
                // is emptied.
                for (int i = 0; i < _zoneList.Count; i++)
                    (_zoneList[i] as IDisposable).Dispose();
                _zoneList.Clear();
                _length = 0;
                _lastZoneIndex = 0;
                return;
            }
            if (length < _length)
            {
                int i;
                // Drops zones from the end while they start at or past the new length. The zone at
                // 0 always stays, since length is positive here, so the last remaining zone can
                // then be cut. Zones [0,10) and [10,20) shrunk to 15 keep both and cut the second
                // to [10,15); shrunk to 10, the second is dropped.
                for (i = _zoneList.Count - 1; (i >= 0) && (_zoneList[i]._start >= length); i--)
                {
                    (_zoneList[i] as IDisposable).Dispose();
                    _zoneList.RemoveAt(i);
                }
                Zone z = _zoneList[_zoneList.Count - 1];
                z._size = length - z._start;
            }
            else if (_zoneList.Count > 0)
            {
                Zone z = _zoneList[_zoneList.Count - 1];
                // Growing extends the last zone when it already holds value, and otherwise appends
                // a zone for the new tail, so neighbours stay distinct; value is not used when
                // shrinking.
                if (ItemEqual(z._value, value))
                    z._size = length - z._start;
                else
                {
                    Zone nz = new Zone(_parent);
                    nz._start = z._start + z._size;
                    nz._size = length - (z._start + z._size);
                    nz._value = value;
                    _zoneList.Add(nz);
                }
            }
            else
            {
                Zone z = new Zone(_parent);
                z._start = 0;
                z._size = length;
                z._value = value;
                _zoneList.Add(z);
            }
            _length = length;
            // The cached index may name a removed zone, so it goes back to the first one.
            _lastZoneIndex = 0;
        }

        /// <summary>
        /// Sets [address, address + count) to value and returns the zone that holds address
        /// afterwards (it may be wider than the range after merging), or null when count is 0.
        /// </summary>
        public Zone SetValue(long address, long count, T value)
        {
            // The range must end inside the map; a zero count passes this check even at address
            // Length, and then returns null.
            long end = address + count;
            if (address < 0 || end > _length)
                throw new AmnesiaException("Argument invalid");

            if (count == 0)
                return null;

            // GetIndex also moves _lastZoneIndex to this zone, so pzone and nzone below are its
            // neighbours in the list.
            Zone zone = _zoneList[GetIndex(address)];
            Zone pzone;
            Zone nzone;
            int remInd = _lastZoneIndex + 1;
            if (_lastZoneIndex > 0)
                pzone = _zoneList[_lastZoneIndex - 1];
            else
                pzone = null;
            if (remInd < _zoneList.Count)
                nzone = _zoneList[remInd];
            else
                nzone = null;
            // zone swallows the zones lying wholly inside the range; nzone is then the first zone
            // reaching past end.
            while ((nzone != null) && (nzone._start + nzone._size <= end))
            {
                zone._size += nzone._size;
                remInd++;
                if (remInd < _zoneList.Count)
                    nzone = _zoneList[remInd];
                else
                    nzone = null;
            }
            // The swallowed zones sit between zone and nzone and are disposed and removed. zone's
            // size already counts them, and zone keeps its value, which still holds for any part
            // of it before address.
            if (remInd - _lastZoneIndex > 1)
            {
                for (int i = _lastZoneIndex + 1; i < remInd; i++)
                    (_zoneList[i] as IDisposable).Dispose();
                _zoneList.RemoveRange(_lastZoneIndex + 1, remInd - _lastZoneIndex - 1);
            }
            // Six cases follow. The range starts either at zone's start or inside zone, and it
            // ends exactly at zone's end, past it (nzone then exists and reaches beyond end), or
            // before it.
            if (zone._start == address)
            {
                if (zone._start + zone._size == end)
                {
                    if (!ItemEqual(zone._value, value))
                    {
                        // The whole zone is rewritten, and it is absorbed by an equal neighbour
                        // when there is one rather than leaving two equal zones side by side. With
                        // [0,4)a [4,6)b [6,9)a, SetValue(4, 2, a) leaves the single zone [0,9)a
                        // and index 0.
                        if ((pzone != null) && ItemEqual(pzone._value, value))
                        {
                            if ((nzone != null) && ItemEqual(nzone._value, value))
                            {
                                pzone._size = nzone._start + nzone._size - pzone._start;
                                RemoveZones(_lastZoneIndex, 2);
                            }
                            else
                            {
                                pzone._size = end - pzone._start;
                                RemoveZones(_lastZoneIndex, 1);
                            }
                            _lastZoneIndex--;
                        }
                        else if ((nzone != null) && ItemEqual(nzone._value, value))
                        {
                            nzone._size = nzone._start + nzone._size - address;
                            nzone._start = address;
                            RemoveZones(_lastZoneIndex, 1);
                        }
                        else
                            zone._value = value;
                    }
                    else
                        MergeNext(zone, nzone);
                }
                else if (zone._start + zone._size < end)
                {
                    if (ItemEqual(zone._value, value))
                    {
                        // zone already holds value: it is stretched to end, and nzone loses its
                        // front to match, after which the two may be equal and merge.
                        zone._size = count;
                        nzone._size = nzone._start + nzone._size - end;
                        nzone._start = end;
                        MergeNext(zone, nzone);
                    }
                    else if ((pzone != null) && ItemEqual(pzone._value, value))
                    {
                        // pzone holds value, so it takes over the range, and also all of nzone
                        // when nzone holds value too; zone is removed and the index steps back to
                        // pzone.
                        if (ItemEqual(nzone._value, value))
                        {
                            pzone._size = nzone._start + nzone._size - pzone._start;
                            RemoveZones(_lastZoneIndex, 2);
                        }
                        else
                        {
                            pzone._size = end - pzone._start;
                            nzone._size = nzone._start + nzone._size - end;
                            nzone._start = end;
                            RemoveZones(_lastZoneIndex, 1);
                        }
                        _lastZoneIndex--;
                    }
                    else if (ItemEqual(nzone._value, value))
                    {
                        // nzone holds value and is pulled back to address, absorbing the range;
                        // zone is removed, so nzone now sits at the index.
                        nzone._size = nzone._start + nzone._size - address;
                        nzone._start = address;
                        RemoveZones(_lastZoneIndex, 1);
                    }
                    else
                    {
                        // No neighbour matches: zone itself takes the new value and is cut to the
                        // range, and nzone keeps only its part past end.
                        zone._size = count;
                        zone._value = value;
                        nzone._size = nzone._start + nzone._size - end;
                        nzone._start = end;
                    }
                }
                else if (!ItemEqual(zone._value, value))
                {
                    // The range covers only the front of zone. pzone grows over it when equal;
                    // otherwise a new zone is inserted before zone at the same index, so the index
                    // lands on the new zone.
                    if ((pzone != null) && ItemEqual(pzone._value, value))
                    {
                        pzone._size = end - pzone._start;
                        zone._size = zone._start + zone._size - end;
                        zone._start = end;
                        _lastZoneIndex--;
                    }
                    else
                    {
                        zone._size = zone._start + zone._size - end;
                        zone._start = end;
                        zone = new Zone(_parent);
                        zone._start = address;
                        zone._size = count;
                        zone._value = value;
                        _zoneList.Insert(_lastZoneIndex, zone);
                    }
                }
            }
            else if (zone._start + zone._size == end)
            {
                if (!ItemEqual(zone._value, value))
                {
                    // The range is zone's tail: zone is cut back to address, and the tail goes to
                    // nzone when it holds value, or to a new zone after zone. Either way, the
                    // index moves forward to the zone now starting at address.
                    if ((nzone != null) && ItemEqual(nzone._value, value))
                    {
                        zone._size = address - zone._start;
                        nzone._size = nzone._start + nzone._size - address;
                        nzone._start = address;
                        _lastZoneIndex++;
                    }
                    else
                    {
                        zone._size = address - zone._start;
                        zone = new Zone(_parent);
                        zone._start = address;
                        zone._size = count;
                        zone._value = value;
                        _zoneList.Insert(_lastZoneIndex + 1, zone);
                        _lastZoneIndex++;
                    }
                }
                else
                    MergeNext(zone, nzone);
            }
            else if (zone._start + zone._size < end)
            {
                if (ItemEqual(zone._value, value))
                {
                    // zone holds value and grows to end; nzone is trimmed to start at end, then
                    // merged when equal.
                    zone._size = end - zone._start;
                    nzone._size = nzone._start + nzone._size - end;
                    nzone._start = end;
                    MergeNext(zone, nzone);
                }
                else if (ItemEqual(nzone._value, value))
                {
                    zone._size = address - zone._start;
                    nzone._size = nzone._start + nzone._size - address;
                    nzone._start = address;
                    _lastZoneIndex++;
                }
                else
                {
                    zone._size = address - zone._start;
                    zone = new Zone(_parent);
                    zone._start = address;
                    zone._size = count;
                    zone._value = value;
                    _zoneList.Insert(_lastZoneIndex + 1, zone);
                    nzone._size = nzone._start + nzone._size - end;
                    nzone._start = end;
                    _lastZoneIndex++;
                }
            }
            else if (!ItemEqual(zone._value, value))
            {
                // The range lies strictly inside one zone of another value, so that zone is split
                // in three. [0,100)a with SetValue(10, 5, b) gives [0,10)a, [10,15)b and
                // [15,100)a, and returns the middle zone at index 1.
                pzone = zone;
                zone = new Zone(_parent);
                zone._start = address;
                zone._size = count;
                zone._value = value;
                nzone = new Zone(_parent);
                nzone._start = end;
                nzone._size = pzone._start + pzone._size - end;
                nzone._value = pzone._value;
                pzone._size = address - pzone._start;
                _zoneList.Insert(_lastZoneIndex + 1, zone);
                _zoneList.Insert(_lastZoneIndex + 2, nzone);
                _lastZoneIndex++;
            }
            // Every branch above leaves _lastZoneIndex on the zone that now holds address.
            return _zoneList[_lastZoneIndex];
        }

        public T GetValue(long address)
        {
            return GetZone(address)._value;
        }

        public Zone GetZone(long address)
        {
            // Tries the cached zone before searching. The cached zone lies inside [0, Length), so
            // an address outside that range always reaches GetIndex, which throws.
            Zone zone = _zoneList[_lastZoneIndex];
            if (zone._start > address || address >= zone._start + zone._size)
                zone = _zoneList[GetIndex(address)];
            return zone;
        }

        public int GetIndex(long address)
        {
            if (address < 0 || address >= _length || _zoneList.Count == 0)
                throw new AmnesiaException("Argument invalid");

            // A hit on the cached zone needs no search and changes no state.
            Zone zone = _zoneList[_lastZoneIndex];
            if (zone._start <= address && address < zone._start + zone._size)
                return _lastZoneIndex;

            int lowTest;
            int highTest;

            // Zones cover [0, Length) without gaps. So an address past the cached zone's start but
            // outside it lies in a later zone, and otherwise in an earlier one. The chosen half is
            // never empty, because address is at least 0 and below Length.
            if (address > zone._start)
            {
                lowTest = _lastZoneIndex + 1;
                highTest = _zoneList.Count - 1;
            }
            else
            {
                lowTest = 0;
                highTest = _lastZoneIndex - 1;
            }
            zone = _zoneList[lowTest];
            if (zone._start <= address && address < zone._start + zone._size)
            {
                _lastZoneIndex = lowTest;
                return lowTest;
            }
            zone = _zoneList[highTest];
            if (zone._start <= address && address < zone._start + zone._size)
            {
                _lastZoneIndex = highTest;
                return highTest;
            }
            int limtest;
            // Binary search keeping address past lowTest's zone and before highTest's. If no index
            // lies between them, the zones have broken the covering rule and it throws. With zones
            // of size 10 from 0 to 50, cache 0 and address 27: lowTest is 1, highTest 4, and test
            // 2 finds [20,30).
            while ((limtest = highTest - lowTest) > 1)
            {
                int test = limtest / 2 + lowTest;
                zone = _zoneList[test];
                if (address < zone._start)
                    highTest = test;
                else if (address >= zone._start + zone._size)
                    lowTest = test;
                else
                {
                    _lastZoneIndex = test;
                    return test;
                }
            }
            throw new AmnesiaException("Search algorithm failed");
        }

        public int ZoneCount
        {
            get { return _zoneList.Count; }
        }

        /// <summary>
        /// index is not checked here; List throws for anything outside [0, ZoneCount).
        /// </summary>
        public Zone GetZoneInd(int index)
        {
            return _zoneList[index];
        }

        public void Clear()
        {
            // Leaves the same state as SetLength(0, ...), but also works when Length is already 0.
            _length = 0;
            for (int i = 0; i < _zoneList.Count; i++)
                (_zoneList[i] as IDisposable).Dispose();
            _zoneList.Clear();
            _lastZoneIndex = 0;
        }

        /// <summary>
        /// Checks that the zones cover [0, Length) in order without gaps or empty zones, and that
        /// no two neighbours hold equal values.
        /// </summary>
        public bool InternalTest()
        {
            long next = 0;
            for (int i = 0; i < _zoneList.Count; i++)
            {
                Zone zone = _zoneList[i];
                if (zone._start != next || zone._size <= 0)
                    return false;
                if (i > 0 && ItemEqual(_zoneList[i - 1]._value, zone._value))
                    return false;
                next = zone._start + zone._size;
            }
            return next == _length;
        }

        /// <summary>
        /// Joins nzone into zone when zone now ends where nzone starts and both hold equal
        /// values; the zones swallowed by SetValue may have kept them apart before.
        /// </summary>
        private void MergeNext(Zone zone, Zone nzone)
        {
            // Only valid with zone at _lastZoneIndex and nzone as the next entry, since the
            // removal below goes by that index.
            if ((nzone == null) || (nzone._start != zone._start + zone._size) || !ItemEqual(zone._value, nzone._value))
                return;
            zone._size += nzone._size;
            RemoveZones(_lastZoneIndex + 1, 1);
        }

        private void RemoveZones(int index, int count)
        {
            for (int i = index; i < index + count; i++)
                (_zoneList[i] as IDisposable).Dispose();
            // Each zone is disposed before removal, which also suppresses its finalizer.
            _zoneList.RemoveRange(index, count);
        }

        private static bool ItemEqual(object left, object right)
        {
            // Compares through object, so value types are boxed and the left value's Equals
            // decides; null equals only null.
            if (left != null)
                return left.Equals(right);
            return right == null;
        }

        void IPackUpable.PackUp()
        {
            // Once disposed, nothing more happens; otherwise the request goes to the parent, or
            // the map disposes itself when it has none.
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

        void IDisposable.Dispose()
        {
            // Exceptions from Clear are swallowed, so the map is still marked packed up and its
            // finalizer is still suppressed.
            try
            {
                Clear();
            }
            catch { }
            _isPackedUp = true;
            GC.SuppressFinalize(this);
        }

        void IPackUpable.SetParent(IPackUpable parent)
        {
            _parent = parent;
            // Zones take the parent too, so PackUp from any of them reaches the new parent.
            for (int i = 0; i < ZoneCount; i++)
                (_zoneList[i] as IPackUpable).SetParent(parent);
        }

        /// <summary>
        /// One run of equal values. The map edits these fields directly, so a Zone handed out by
        /// SetValue or GetZone can later change start, size or value, or be dropped from the map.
        /// </summary>
        public sealed class Zone : IPackUpable
        {
            internal long _start;
            internal long _size;
            internal T _value;
            private IPackUpable _parent;
            private bool _isPackedUp;

            internal Zone(IPackUpable parent)
            {
                _parent = parent;
            }

            ~Zone()
            {
                (this as IPackUpable).PackUp();
            }

            public long Size
            {
                get { return _size; }
            }

            public long Start
            {
                get { return _start; }
            }

            public T Value
            {
                get { return _value; }
            }

            /// <summary>
            /// One past the zone's last position; neighbours touch when End equals the next zone's
            /// Start.
            /// </summary>
            public long End
            {
                get { return _start + _size; }
            }

            void IPackUpable.PackUp()
            {
                // Same hand-off as the map's PackUp: to the parent first, and self-disposal only
                // when there is no parent.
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

            void IDisposable.Dispose()
            {
                // Holds no resources; disposing only marks the zone and stops its finalizer.
                _isPackedUp = true;
                GC.SuppressFinalize(this);
            }

            void IPackUpable.SetParent(IPackUpable parent)
            {
                _parent = parent;
            }
        }
    }
}
