/*
 * Presents a NullMap as a full cover of [0, Length), so every address belongs to some zone: the
 * map's filled zones, plus the gaps between them reported as zones whose value is default(T). Its
 * indices count both kinds in address order. ZoneCount, GetIndex and GetZoneInd each rebuild that
 * count by walking the map's zones from the first and adding a gap wherever two zones do not
 * touch. Returned Zone objects are detached copies, so later changes to the map do not alter them.
 */
namespace TIME.Amnesia
{
	/// <summary>   
	/// Represents a wrapper class of NullMap&lt;T&gt; class.
	/// </summary>
	/// <typeparam name="T">Data type.</typeparam>
	public sealed class NullMapWrapper<T> : IPackUpable, System.IDisposable
	{
		private NullMap<T> _map;
		private IPackUpable _parent;

		/// <summary>   
		/// Initializes a new instance of the NullMapWrapper&lt;T&gt; class.
		/// </summary>
		public NullMapWrapper()
		{
			_map = new NullMap<T>();
		}

		internal NullMapWrapper(IPackUpable parent)
		{
			_parent = parent;
			// The map shares the wrapper's parent, so PackUp from either reaches the same object.
			_map = new NullMap<T>(parent);
		}

		~NullMapWrapper()
		{
			((IPackUpable)this).PackUp();
		}

		/// <summary>   
		/// Gets the logical length of the NullMapWrapper&lt;T&gt;.
		/// </summary>
		public long Length
		{
			get { return _map.Length; }
		}

		/// <summary>   
		/// Sets the logical length of the NullMapWrapper&lt;T&gt;.
		/// </summary>
		/// <param name="length">Logical length.</param>
		/// <param name="value">New space's value.</param>
		public void SetLength(long length, T value)
		{
			long oldLength = _map.Length;
			_map.SetLength(length);
			if (length > oldLength)
			{
				if (!object.ReferenceEquals(value, null))
				{
					// Fills only the added space. Example: with length 10 changed to 16 and v not
					// null, Set(10, 6, v) runs, and it merges with a zone ending at 10 if that
					// zone holds an equal v.
					_map.Set(oldLength, length - oldLength, value);
				}
			}
		}

		/// <summary>
		/// Sets specified value.
		/// </summary>
		/// <param name="address">Address to store.</param>
		/// <param name="count">Size to store.</param>
		/// <param name="value">Value to store.</param>
		/// <returns>Set value's Zone object.</returns>
		public Zone SetValue(long address, long count, T value)
		{
			_map.Set(address, count, value);
			// Set has already validated address, so count 0 can still throw when address >=
			// Length.
			if (count == 0)
				return null;
			// After merging, the zone returned can be wider than the written range; after a null
			// write it is the gap zone.
			return GetZone(address);
		}

		/// <summary>
		/// Gets the value stored at the specified address.
		/// </summary>
		/// <param name="address">Address to get value.</param>
		/// <returns>Address's value.</returns>
		public T GetValue(long address)
		{
			T value;
			long zoneAddress, zoneCount;
			// A gap yields default(T), and an address outside [0, Length) throws.
			_map.GetAddress(address, out value, out zoneAddress, out zoneCount);
			return value;
		}

		/// <summary>
		/// Gets the specified address's Zone.
		/// </summary>
		/// <param name="address">Address to get Zone.</param>
		/// <returns>Address's Zone.</returns>
		public Zone GetZone(long address)
		{
			int index = _map.IndexOf(address);
			Zone zone = new Zone();
			if (index >= 0)
				_map.GetIndex(index, out zone._value, out zone._address, out zone._count);
			else
			{
				// The address is in a gap, bounded by the end of the previous map zone (or 0) and
				// the start of the next one (or Length). Example: map zones [2,4) and [7,9) with
				// length 12. Address 5 gives index 1 and the gap [4,7); address 10 gives index 2
				// and the gap [9,12).
				index = -index - 1;
				long start;
				if (index > 0)
				{
					_map.GetIndex(index - 1, out zone._value, out zone._address, out zone._count);
					start = zone._address + zone._count;
				}
				else
					start = 0;
				long size;
				if (index <= _map.ZoneCount - 1)
				{
					_map.GetIndex(index, out zone._value, out zone._address, out zone._count);
					size = zone._address - start;
				}
				else
					size = _map.Length - start;
				// Clears the value copied from a neighbouring zone while the bounds were read.
				zone._value = default(T);
				zone._address = start;
				zone._count = size;
			}
			return zone;
		}

		/// <summary>
		/// Clears all values in this NullMapWrapper&lt;T&gt;.
		/// </summary>
		public void Clear()
		{
			_map.Clear();
		}


		/// <summary>
		/// Gets a count of zones in this NullMapWrapper&lt;T&gt;.
		/// </summary>
		public int ZoneCount
		{
			get
			{
				// Zero length has no zones. A map with no zones is a single gap.
				if (_map.Length == 0)
					return 0;
				if (_map.ZoneCount == 0)
					return 1;
				// 最初のzoneが0以外に開始していたら1加算する
				Zone zone = new Zone(), nextZone = new Zone();
				_map.GetIndex(0, out zone._value, out zone._address, out zone._count);
				int cnt;
				// Every map zone counts 1, plus 1 for a gap before it. Example: zones [2,4) and
				// [7,9) with length 12 give 2, then 4, then 5 with the trailing gap.
				if (zone._address != 0) // 1つ目が0以外から開始している→最初にヌルがある
					cnt = 2;
				else
					cnt = 1;
				for (int i = 1; i < _map.ZoneCount; i++)
				{
					_map.GetIndex(i, out nextZone._value, out nextZone._address, out nextZone._count);
					if (nextZone._address != zone._address + zone._count) //前ブロックと接続していない
						cnt += 2;
					else
						cnt++;
					// Only the address and count are needed to test whether the next zone touches
					// this one.
					zone._address = nextZone._address;
					zone._count = nextZone._count;
				}
				if (zone._address + zone._count != _map.Length) //最後に空白があった
					cnt++;
				return cnt;
			}
		}

		/// <summary>
		/// Gets specified address's Zone index.
		/// </summary>
		/// <param name="address">Address to get index.</param>
		public int GetIndex(long address)
		{
			// Zero length has no index, so a plain Exception is thrown.
			if (_map.Length == 0)
				throw new System.Exception();
			if (_map.ZoneCount == 0)
				return 0;
			Zone lastZone = new Zone(), nextZone = new Zone();
			_map.GetIndex(0, out lastZone._value, out lastZone._address, out lastZone._count);
			// res counts wrapper zones up to and including the current map zone. res - 1 is that
			// zone's index, and res is the index of the gap after it. Example with zones [2,4) and
			// [7,9): address 5 returns 2, the gap [4,7); address 10 returns 4, the trailing gap.
			int res;
			if (lastZone._address != 0)
			{
				if (address < lastZone._address)
					return 0;
				res = 2;
			}
			else
				res = 1;
			if (lastZone._address <= address && address < lastZone._address + lastZone._count)
				return res - 1;
			for (int i = 1; i < _map.ZoneCount; i++)
			{
				_map.GetIndex(i, out nextZone._value, out nextZone._address, out nextZone._count);
				if (nextZone._address != lastZone._address + lastZone._count)
				{
					if (address < nextZone._address)
						return res;
					res += 2;
				}
				else
					res++;
				if (nextZone._address <= address && address < nextZone._address + nextZone._count)
					return res - 1;
				lastZone._address = nextZone._address;
				lastZone._count = nextZone._count;
			}
			return res;
		}

		/// <summary>   
		/// Gets specified Zone object.
		/// </summary>
		/// <param name="index">Index to get Zone object.</param>
		public Zone GetZoneInd(int index)
		{
			// Inverse of GetIndex: counts filled and gap zones the same way until it reaches
			// index.
			Zone newZone = new Zone();
			if (_map.Length == 0)
				throw new System.Exception();
			if (_map.ZoneCount == 0)
			{
				newZone._address = 0;
				newZone._count = _map.Length;
				newZone._value = default(T);
				return newZone;
			}
			Zone zone = new Zone();
			_map.GetIndex(0, out zone._value, out zone._address, out zone._count);
			int cnt;
			if (zone._address != 0)
			{
				if (index == 0)
				{
					newZone._address = 0;
					newZone._count = zone._address;
					newZone._value = default(T);
					return newZone;
				}
				cnt = 2;
			}
			else
				cnt = 1;
			// Returns the working copy of map zone 0, which is not touched afterwards.
			if (index == cnt - 1)
				return zone;
			for (int i = 1; i < _map.ZoneCount; i++)
			{
				_map.GetIndex(i, out newZone._value, out newZone._address, out newZone._count);
				if (newZone._address != zone._address + zone._count)
				{
					if (index == cnt)
					{
						// The gap runs from the end of the previous map zone to the start of this
						// one.
						newZone._count = newZone._address - zone._address - zone._count;
						newZone._address = zone._address + zone._count;
						newZone._value = default(T);
						return newZone;
					}
					cnt += 2;
				}
				else
					cnt++;
				if (index == cnt - 1)
					return newZone;
				zone._address = newZone._address;
				zone._count = newZone._count;
			}
			// Any index past the last map zone yields the trailing span from the end of that zone
			// to Length.
			newZone._count = _map.Length - zone._address - zone._count;
			newZone._address = zone._address + zone._count;
			newZone._value = default(T);
			return newZone;
		}

		#region IPackUpable メンバ

		void IPackUpable.PackUp()
		{
			if (_parent == null)
				return;
			_parent.PackUp();
		}

		IPackUpable IPackUpable.Parent
		{
			get { return _parent; }
		}

		bool IPackUpable.IsPackedUp
		{
			get { return _parent == null; }
		}

		void System.IDisposable.Dispose()
		{
			try
			{
				Clear();
			}
			catch { }
			_parent = null;
			System.GC.SuppressFinalize(this);
		}

		void IPackUpable.SetParent(IPackUpable parent)
		{
			_parent = parent;
			((IPackUpable)_map).SetParent(parent);
		}

		#endregion

		/// <summary>
		/// Represents the information of Zone.
		/// </summary>
		public sealed class Zone
		{
			/// <summary>
			/// A copy of a start, a size and a value, with no link back to the map.
			/// </summary>
			internal long _address, _count;
			internal T _value;

			internal Zone()
			{
			}

			~Zone()
			{
			}

			/// <summary>   
			/// Gets Zone's start point (address).
			/// </summary>
			public long Start
			{
				get
				{
					return _address;
				}
			}

			/// <summary>   
			/// Gets Zone's size.
			/// </summary>
			public long Size
			{
				get
				{
					return _count;
				}
			}

			/// <summary>   
			/// Gets the obj stored at Zone's start point (address).
			/// </summary>
			public T Value
			{
				get { return _value; }
			}
		}

		/// <summary>
		/// Delegates to the map's ordering check.
		/// </summary>
		public bool InternalTest()
		{
			return _map.InternalTest();
		}
	}
}
