using System;
using System.Collections.Generic;
using NUnit.Framework;
using TIME.Core;

namespace TIME.DataStreams {
	public class LinearMapDouble<T> {
		public class Zone : IDisposable {
			public double _start;
			public double _size;
			public T _value;
			
			public bool ContainsAddress(double address) {
				return _start <= address && address < _start + _size;
			}
			
			public double End {
				get { return _start + _size; }
			}

			public void Dispose() {
			}
		}

		private List<Zone> _zoneList = new List<Zone>();
		
		private double _lengthStart;
		private double _lengthEnd;
		private int _lastZoneIndex;
		
		public double Start {
			get {return _lengthStart; }
		}

		public double End {
			get { return _lengthEnd; }
		}

        public void SetLength(double start, double end, T value) {
            if (end < 0) { return; }
            if (end == _lengthEnd) { _lengthStart = start; return; }
            if (end == 0) {
                while (_zoneList.Count > 0) {
                    RemoveZone(0);
                }
                _zoneList.Clear();
                _lengthEnd = 0;
                return;
            }

            if (end < _lengthEnd) {
                int x;
                for (x = _zoneList.Count - 1; x >= 0 && _zoneList[x]._start >= end; x--) {
                    RemoveZone(x);
                }

                Zone lastZone = _zoneList[_zoneList.Count - 1];
                lastZone._size = end - lastZone._start;
            }
            else {


                if (_zoneList.Count > 0) {
                    Zone lastZone = _zoneList[_zoneList.Count - 1];
                    if (ItemEqual(lastZone._value, value)) {
                        lastZone._size = end - lastZone._start;
                    }
                    else {
                        Zone zone = new Zone();
                        zone._start = lastZone.End;
                        zone._size = end - lastZone.End;
                        zone._value = value;
                        _zoneList.Insert(_zoneList.Count, zone);
                    }
                }
                else { //there are no zones
                    Zone zone = new Zone();
                    zone._start = 0;
                    zone._size = end;
                    zone._value = value;
                    _zoneList.Add(zone);
                }
            }

            _lengthEnd = end;
            _lastZoneIndex = 0;
            _lengthStart = start;
        }
		
		/// <summary>
		/// Sets a contiguous bit of the array to a certain value 
		/// returns the Zone for that value
		/// </summary>
		public Zone SetValue(double start, double end, T value) {
			double addr = start;
			double size = end - start;
			double last = end;
			if(addr < 0 || last > _lengthEnd)
				throw new Exception("Argument invalid");
			if(size == 0)
				return null;
			
			int index = GetIndex(addr);
			Zone one = _zoneList[index], two, three;
			int indexThree = index + 1;
			if (index > 0) {
				two = _zoneList[index - 1];
			}
			else {
				two = null;
			}
			
			if (indexThree < _zoneList.Count) {
				three = _zoneList[indexThree];
			}
			else {
				three = null;
			}
			while(three != null && three.End <= last) {
				// fill complete hole space (next zone is inside processed area)
				one._size += three._size;
				indexThree++;
				if (indexThree < _zoneList.Count) {
					three = _zoneList[indexThree];
				}
				else {
					three = null;
				}
			}
			
			if (indexThree - index > 1) {
				// remove invalid zones from list
				List<Zone> range = _zoneList.GetRange(index + 1, indexThree - index - 1);
				foreach(Zone z in range) {
					z.Dispose();
					_zoneList.Remove(z);
				}
			}
			
			if (one._start == addr) {
				// zone start matches with processed area
				if (one.End == last) {
					// zone processed for all its size
					if (one == null || !ItemEqual(one._value, value)) {
						// value in 'one' is diferent of the value being processed
						if (two != null && ItemEqual(two._value, value)) {
							// value in 'two' is equal to the value being processed, so
							// merge two and one (merged one will become 'two')
							if (three != null && ItemEqual(three._value, value)) {
								// value in 'three' is equal to the value being processed, so
								// merge all and delete one and three
								two._size = three.End - two._start; // two now has three's size too
								RemoveZone(index); // delete one
								RemoveZone(index); // delete three
							}
							else {
								// third zone does not have same value, so
								// merge two and one, and delete one
								two._size = last - two._start; // two now occupy one's space too
								RemoveZone(index); // delete one
							}
						}
						else {
							if (three != null && ItemEqual(three._value, value)) {
								// three has same value, so merge it with one
								three._size = three.End - addr;
								three._start = addr;
								RemoveZone(index); // delete one
							}
							else {
								// no zone has the same value, but we still need to set
								// the value of this zone
								one._value = value;
							}
						}
					}
				} // first zone is equal to the area being processed
				else if (one.End < last) {
					// first zone is contained in the area being processed
					if (one != null && ItemEqual(one._value, value)) {
						one._size = size;
						three._size = three.End - last; // three already has empty space to fill
						three._start = last;
					}
					else if (two != null && ItemEqual(two._value, value)) {
						if( three != null && ItemEqual(three._value, value) ) {
							two._size = three.End - two._start;
							RemoveZone(index);
							RemoveZone(index);
						}
						else {
							two._size = last - two._start;
							three._size = three.End - last;
							three._start = last;
							RemoveZone(index);
						}
					}
					else if (three != null && ItemEqual(three._value, value)) {
						three._size = three.End - addr;
						three._start = addr;
						RemoveZone(index);
					}
					else {
						one._size = size;
						one._value = value;
						three._size = three.End - last;
						three._start = last;
					}
				}
				else {
					// first zone is bigger than area being processed
					if(one == null || !ItemEqual(one._value, value)) {
						if (two != null && ItemEqual(two._value, value)) {
							// value in two is equal to value being processed
							// so, move first value to it
							two._size = last - two._start;
							one._size = one.End - last;
							one._start = last;
						}
						else {
							// create a new zone for the processed value
							one._size = one.End - last;
							one._start = last;
							three = one;
							one = new Zone();
							one._start = addr;
							one._size = size;
							one._value = value;
							_zoneList.Insert(index,one);
						}
					}
				}
			} // if zone start match with area being processed
			else if (one.End == last) {
				// zone processed for all its size 
				if (one == null || !ItemEqual(one._value, value)) {
					if (three != null && ItemEqual(three._value, value)) {
						one._size = addr - one._start; // zone size must be equal to addr - start
						three._size = three.End - addr; 
						three._start = addr;
					}
					else {
						two = one;
						two._size = addr - two._start; // zone size must be equal to addr - start
						one = new Zone();
						one._start = addr;
						one._size = size;
						one._value = value;
						_zoneList.Insert(index+1,one);
					}
				}
			}
			else if (one.End < last) {
				// zone is contained in the middle of the area being processed
				if (one != null && ItemEqual(one._value, value)) {
					one._size = last - one._start;
					three._size = three.End - last;
					three._start = last;
				}
				else if (three != null && ItemEqual(three._value, value)) {
					one._size = addr - one._start;
					three._size = three.End - addr;
					three._start = addr;
				}
				else {
					two = one;
					two._size = addr - two._start;
					one = new Zone();
					one._start = addr;
					one._size = size;
					one._value = value;
					_zoneList.Insert(index + 1,one);
					three._size = three.End - last;
					three._start = last;
				}
			} // if zone end match with area being processed
			else if (one == null || !ItemEqual(one._value, value)) {
				// none of the above, so 'one' must be bigger than the processed area
				two = one;
				one = new Zone();
				one._start = addr;
				one._size = size;
				one._value = value;
				three = new Zone();
				three._start = last;
				three._size = two.End - last;
				three._value = two._value;
				two._size = addr - two._start;
				_zoneList.Insert(index+1,one);
				_zoneList.Insert(index+2,three);
			}

			if(_lastZoneIndex >= _zoneList.Count) {
				_lastZoneIndex = _zoneList.Count - 1;
			}
			_lastZoneIndex = GetIndex(addr);
			return _zoneList[_lastZoneIndex];
	    }
		
		/// <summary>
		/// Gets a value from a specified address
		/// </summary>
		public T GetValue(double address) {
			return _zoneList[GetIndex(address)]._value;
		}
		
		/// <summary>
		/// Gets the zone from a specified address
		/// </summary>
		public Zone GetZone(double address) {
			return _zoneList[GetIndex(address)];
		}
		
		
		/// <summary>
		/// Returns the index of the Zone array to be used with other methods
		/// </summary>
		public int GetIndex(double address) {
			if (address < 0 || address >= _lengthEnd || _zoneList.Count == 0)
				throw new Exception("Argument invalid");

			Zone zone = _zoneList[_lastZoneIndex];
			if (zone.ContainsAddress(address)) {
				return _lastZoneIndex;
			}


			int begin, stop;
			if (address > zone._start) {
				begin = _lastZoneIndex + 1;
				stop = _zoneList.Count - 1;
			}
			else {
				begin = 0;
				stop = _lastZoneIndex - 1;
			}

			zone = _zoneList[begin];
			if (zone.ContainsAddress(address)) {
				_lastZoneIndex = begin;
				return begin;
			}

			zone = _zoneList[stop];
			if (zone.ContainsAddress(address)) {
				_lastZoneIndex = stop;
				return stop;
			}

			for ( ; stop - begin > 1; ) {
				// divides search area in two parts 
				int middle = (stop - begin)/2 + begin;
				zone = _zoneList[middle];
				// check which of the two parts contains the searched zone
				if (address < zone._start) {
					// searched zone is in the left part
					stop = middle;
				}
				else if (address >= zone.End) {
					// searched zone is in the right part
					begin = middle;
				}
				else {
					// searched zone found
					_lastZoneIndex = middle;
					return middle;
				}
			}
			throw new Exception("Search algorithm failed");
		}
		
		/// <summary>
		/// Returns the count of the number of zones in the array
		/// </summary>
		public int ZoneCount {
			get { return _zoneList.Count; }
		}
		
		/// <summary>
		/// Returns the Zone at a certain index in the Zone array
		/// The iterated method to step through all zones
		/// </summary>
		public Zone GetZoneInd(int index) {
			return _zoneList[index];
		}

		public void Clear() {
			_lengthEnd = 0;
			while( _zoneList.Count > 0 ) {
				RemoveZone(0);
			}
			_lastZoneIndex = 0;
		}

		private void InsertZone(int index, Zone zone) {
			_zoneList.Insert(index, zone);
		}

		private void RemoveZone(int index) {

			_zoneList[index].Dispose();
			_zoneList.RemoveAt(index);
		}

		private bool ItemEqual(object left, object right) {
			if(left != null)
				return left.Equals(right);
			return right == null;
		}
	}
}
