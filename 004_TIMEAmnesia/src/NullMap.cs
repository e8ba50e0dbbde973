/*
 * Keeps values of T over half-open address ranges [start, start + size) within a logical length,
 * as a list of zones sorted by start that never overlap; an address with no zone has no value. Set
 * overwrites a range by trimming, splitting, removing or reusing the zones it overlaps, and merges
 * the result with a touching neighbour whose value Equals the new one; a null value clears the
 * range instead. Every lookup goes through GetZone, which tries the cached _lastZoneIndex, then
 * the first or last zone, then a binary search, and returns a negative insertion index when no
 * zone covers the address. Each zone holds the same parent as the map, and PackUp calls and
 * finalizers pass up to that parent.
 */
namespace TIME.Amnesia
{
	/// <summary>
	/// Represents a list of nullable objects.
	/// </summary>
	/// <typeparam name="T">Data type.</typeparam>
	/// <remarks>
	/// This type is not thread safe.
	/// </remarks>
	public sealed class NullMap<T> : IPackUpable, System.IDisposable
	{
		/// <summary>
		/// Every valid address lies in [0, _length); Set, GetAddress and GetZone throw outside it,
		/// and SetLength cuts zones that would reach past it.
		/// </summary>
		private long _length;
		/// <summary>
		/// Hint for GetZone: the index of the zone last found or written. RemoveZone and SetLength
		/// clamp it to Count - 1, so it is -1 only when the list is empty.
		/// </summary>
		private int _lastZoneIndex;
		private IPackUpable _parent;
		/// <summary>
		/// Ordered by _start with no overlaps; InternalTest checks exactly this.
		/// </summary>
		private System.Collections.Generic.List<Zone> _zoneList = new System.Collections.Generic.List<Zone>();

		/// <summary>
		/// Initializes a new instance of the NullMap&lt;T&gt; class.
		/// </summary>
		public NullMap()
		{
		}

		/// <summary>
		/// The parent is passed on to every Zone this map creates, so PackUp from any of them
		/// reaches the same object.
		/// </summary>
		internal NullMap(IPackUpable parent)
		{
			_parent = parent;
		}

		/// <summary>
		/// Runs only if Dispose was not called, because Dispose suppresses finalization; it just
		/// forwards PackUp to the parent.
		/// </summary>
		~NullMap()
		{
			((IPackUpable)this).PackUp();
		}

		/// <summary>
		/// Gets the logical length of the NullMap&lt;T&gt;.
		/// </summary>
		public long Length
		{
			get { return _length; }
		}

		/// <summary>
		/// Sets the logical length of the NullMap&lt;T&gt;.
		/// </summary>
		/// <param name="length">Logical length.</param>
		public void SetLength(long length)
		{
			// Growing never adds zones, so new space starts empty; NullMapWrapper.SetLength fills
			// it when asked.
			if (length < 0)
				throw new AmnesiaException("Length less than zero");
			if (length == _length)
				return;
			// When shrinking, the zone that holds the new length is cut to end there, and every
			// later zone is removed. Example: with zones [0,10) and [20,30) and length 30,
			// SetLength(25) finds [20,30), trims it to [20,25), and removes nothing after it.
			// SetLength(20) finds the same zone starting exactly at 20, so the index is not
			// advanced and the zone is removed.
			if (length < _length)
			{
				Zone zone;
				int index;
				// GetZone accepts length here because length < _length in this branch.
				GetZone(length, out zone, out index);
				if (zone != null)
				{
					if (zone._start < length)
					{
						zone._size = length - zone._start;
						index++;
					}
				}
				else
					index = -index - 1;
				// RemoveZone shifts the list left, so index stays fixed until every zone from it
				// onward is gone.
				for (; index < _zoneList.Count; )
					RemoveZone(index);
			}
			// Needed on growth as well, because Clear may have left the hint at -1 or a stale
			// value.
			if (_lastZoneIndex >= _zoneList.Count)
				_lastZoneIndex = _zoneList.Count - 1;
			_length = length;
		}

		/// <summary>
		/// Gets a count of zones in this NullMap&lt;T&gt;.
		/// </summary>
		public int ZoneCount
		{
			get { return _zoneList.Count; }
		}

		/// <summary>
		/// Clears all values in this NullMap&lt;T&gt;.
		/// </summary>
		public void Clear()
		{
			// Removes through RemoveZone so each zone is disposed and drops its parent link.
			while (_zoneList.Count > 0)
				RemoveZone(0);
			_length = 0;
			// -1 tells GetZone there is no cached zone.
			_lastZoneIndex = -1;
		}

		/// <summary>
		/// Sets specified value. specified range can overlap other ranges stored in this NullMap&lt;T&gt;.
		/// </summary>
		/// <param name="address">Address to store.</param>
		/// <param name="count">Size to store.</param>
		/// <param name="value">Value to store.</param>
		/// <remarks>If "value" is null, the specified range is cleared.</remarks>
		public void Set(long address, long count, T value)
		{
			// end is exclusive. Set(3, 4, v) covers addresses 3 to 6.
			long end = address + count;
			if (address < 0 || end > _length)
				throw new AmnesiaException("Argument invalid");
			Zone srcZone;
			int srcIndex;
			// The lookup runs before the count check, so even Set(address, 0, v) throws unless
			// address < _length.
			GetZone(address, out srcZone, out srcIndex);
			if (count == 0)
				return;
			Zone prevZone;
			Zone[] zoneArray;
			Zone nextZone;
			// Non-null path. prevZone, when not null, is the zone that already starts the new
			// range and grows to absorb the zones overlapped after it. When it is null, the next
			// overlapped zone is reused as that zone, or a new one is inserted.
			if (!object.ReferenceEquals(value, null))
			{
				if (srcZone != null)
				{
					// src zone がある
					if (srcZone._start < address)
					{
						// start point を含む
						if (srcZone._start + srcZone._size < end)
						{
							// end point をまたぐ
							if (srcZone._value.Equals(value))
							{
								// srcZone already holds the value, so it becomes the growing zone
								// and keeps its earlier start.
								prevZone = srcZone;
								_lastZoneIndex = srcIndex;
								srcIndex++;
							}
							else
							{
								// The value differs, so srcZone keeps only its part before
								// address, and the loop below builds the new zone.
								srcZone._size = address - srcZone._start;
								prevZone = null;
								srcIndex++;
							}
						}
						else if (srcZone._start + srcZone._size == end)
						{
							// end point と一致
							if (srcZone._value.Equals(value))
							{
								// srcZone already covers the whole range with the value, so
								// nothing changes.
								_lastZoneIndex = srcIndex;
							}
							else
							{
								// srcZone keeps [start, address). A following zone that starts at
								// end with the same value is stretched back to address. Example:
								// [0,10)=A and [10,15)=B, then Set(5, 5, B) gives [0,5)=A and
								// [5,15)=B.
								srcZone._size = address - srcZone._start;
								srcIndex++;
								if (srcIndex < _zoneList.Count)
								{
									srcZone = _zoneList[srcIndex];
									if (srcZone._start == end && srcZone._value.Equals(value))
									{
										srcZone._size = srcZone._start + srcZone._size - address;
										srcZone._start = address;
										_lastZoneIndex = srcIndex;
									}
									else
									{
										// No mergeable neighbour, so a new zone is inserted right
										// after the trimmed srcZone to keep the order.
										srcZone = new Zone(_parent);
										srcZone._start = address;
										srcZone._size = count;
										srcZone._value = value;
										_zoneList.Insert(srcIndex, srcZone);
										_lastZoneIndex = srcIndex;
									}
								}
								else
								{
									srcZone = new Zone(_parent);
									srcZone._start = address;
									srcZone._size = count;
									srcZone._value = value;
									_zoneList.Insert(srcIndex, srcZone);
									_lastZoneIndex = srcIndex;
								}
							}
							return;
						}
						else
						{
							// end point を含む
							if (srcZone._value.Equals(value))
							{
								// The range lies inside a zone that already has the value, so the
								// list is unchanged.
								_lastZoneIndex = srcIndex;
							}
							else
							{
								// zone を分割して間に挿入する
								zoneArray = new Zone[2] { new Zone(_parent), new Zone(_parent) };
								// The range lies strictly inside srcZone, so it becomes three
								// zones. Example: [0,10)=A, then Set(3, 4, B) gives [0,3)=A,
								// [3,7)=B and [7,10)=A.
								zoneArray[1]._start = end;
								zoneArray[1]._size = srcZone._start + srcZone._size - end;
								zoneArray[1]._value = srcZone._value;
								srcZone._size = address - srcZone._start;
								zoneArray[0]._start = address;
								zoneArray[0]._size = count;
								zoneArray[0]._value = value;
								srcIndex++;
								_zoneList.InsertRange(srcIndex, zoneArray);
								_lastZoneIndex = srcIndex;
							}
							return;
						}
					}
					else if (srcZone._start + srcZone._size < end)
					{
						// src zone を含む
						if (srcIndex > 0)
						{
							// Here address equals srcZone's start and the range runs past srcZone.
							// A previous zone that ends at address with an equal value absorbs
							// srcZone and becomes the growing zone.
							prevZone = _zoneList[srcIndex - 1];
							if (prevZone._start + prevZone._size == address && prevZone._value.Equals(value))
							{
								// After RemoveZone, srcIndex already points at the zone that
								// followed srcZone, which is where the loop continues.
								prevZone._size = srcZone._start + srcZone._size - prevZone._start;
								RemoveZone(srcIndex);
							}
							else
							{
								// srcZone keeps its start, takes the new value, and grows in the
								// loop or at the final step.
								srcZone._value = value;
								prevZone = srcZone;
								_lastZoneIndex = srcIndex;
								srcIndex++;
							}
						}
						else
						{
							srcZone._value = value;
							prevZone = srcZone;
							_lastZoneIndex = srcIndex;
							srcIndex++;
						}
					}
					else if (srcZone._start + srcZone._size == end)
					{
						// src zone と同サイズ
						if (srcZone._value.Equals(value))
							_lastZoneIndex = srcIndex;
						else
						{
							// The range matches srcZone exactly, so it may join the previous zone,
							// the next zone, or both. Example: [0,5)=A, [5,8)=B and [8,12)=A, then
							// Set(5, 3, A) leaves a single zone [0,12)=A.
							if (srcIndex > 0)
							{
								prevZone = _zoneList[srcIndex - 1];
								if (prevZone._start + prevZone._size == address && prevZone._value.Equals(value))
								{
									if (srcIndex + 1 < _zoneList.Count)
									{
										nextZone = _zoneList[srcIndex + 1];
										if (nextZone._start == end && nextZone._value.Equals(value))
										{
											prevZone._size = nextZone._start + nextZone._size - prevZone._start;
											// The second removal at the same index deletes
											// nextZone, because the first shifted it into
											// srcIndex.
											RemoveZone(srcIndex);
											RemoveZone(srcIndex);
											srcIndex--;
											_lastZoneIndex = srcIndex;
										}
										else
										{
											prevZone._size = end - prevZone._start;
											RemoveZone(srcIndex);
											srcIndex--;
											_lastZoneIndex = srcIndex;
										}
									}
									else
									{
										prevZone._size = end - prevZone._start;
										RemoveZone(srcIndex);
										srcIndex--;
										_lastZoneIndex = srcIndex;
									}
								}
								else
								{
									if (srcIndex + 1 < _zoneList.Count)
									{
										nextZone = _zoneList[srcIndex + 1];
										if (nextZone._start == end && nextZone._value.Equals(value))
										{
											// 次のzoneと連結する
											RemoveZone(srcIndex);
											// nextZone moves into srcIndex after the removal, so
											// srcIndex is its new position.
											nextZone._size = nextZone._start + nextZone._size - address;
											nextZone._start = address;
											_lastZoneIndex = srcIndex;
										}
										else
											srcZone._value = value;
									}
									else
										srcZone._value = value;
									_lastZoneIndex = srcIndex;
								}
							}
							else
							{
								// 次のzoneを確認する
								if (srcIndex + 1 < _zoneList.Count)
								{
									nextZone = _zoneList[srcIndex + 1];
									if (nextZone._start == end && nextZone._value.Equals(value))
									{
										// 次のzoneと連結する
										RemoveZone(srcIndex);
										nextZone._size = nextZone._start + nextZone._size - address;
										nextZone._start = address;
										_lastZoneIndex = srcIndex;
									}
									else
									{
										// 値を書き換える
										srcZone._value = value;
										_lastZoneIndex = srcIndex;
									}
								}
								else
								{
									// 値を書き換える
									srcZone._value = value;
									_lastZoneIndex = srcIndex;
								}
							}
						}
						return;
					}
					else
					{
						// end point を含む
						if (srcZone._value.Equals(value))
							_lastZoneIndex = srcIndex;
						else
						{
							// The range starts at srcZone's start and ends inside it. srcZone
							// keeps its tail [end, old end), and the head goes either to a
							// matching previous zone or to a new zone inserted before srcZone.
							if (srcIndex > 0)
							{
								prevZone = _zoneList[srcIndex - 1];
								if (prevZone._start + prevZone._size == address && prevZone._value.Equals(value))
								{
									// 前のzoneと同じデータなので、zoneを拡張する
									srcZone._size = srcZone._start + srcZone._size - end;
									srcZone._start = end;
									prevZone._size = end - prevZone._start;
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
								else
								{
									// 前のzoneとデータが異なればzoneを分割する
									srcZone._size = srcZone._start + srcZone._size - end;
									srcZone._start = end;
									srcZone = new Zone(_parent);
									srcZone._start = address;
									srcZone._size = count;
									srcZone._value = value;
									_zoneList.Insert(srcIndex, srcZone);
									_lastZoneIndex = srcIndex;
								}
							}
							else
							{
								// zoneを分割して挿入する処理を行う
								srcZone._size = srcZone._start + srcZone._size - end;
								srcZone._start = end;
								srcZone = new Zone(_parent);
								srcZone._start = address;
								srcZone._size = count;
								srcZone._value = value;
								_zoneList.Insert(srcIndex, srcZone);
								_lastZoneIndex = srcIndex;
							}
						}
						return;
					}

					// 後ろのzoneを確認していく
					for (; srcIndex < _zoneList.Count; )
					{
						// Walks the zones that start at or before end, in order. Each one is
						// removed, reused, trimmed or merged until the range is covered.
						srcZone = _zoneList[srcIndex];
						if (srcZone._start > end)
							break;
						// A zone that merely touches end is merged only when its value is equal;
						// otherwise the walk stops and the final step sets the size.
						if (srcZone._start == end)
						{
							if (srcZone._value.Equals(value))
							{
								if (prevZone != null)
								{
									prevZone._size = srcZone._start + srcZone._size - prevZone._start;
									RemoveZone(srcIndex);
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
								else
								{
									// zone の開始位置を伸ばす
									srcZone._size = srcZone._start + srcZone._size - address;
									srcZone._start = address;
									_lastZoneIndex = srcIndex;
								}
								return;
							}
							break;
						}
						else if (srcZone._start + srcZone._size < end)
						{
							// The zone lies wholly inside the range. If a growing zone exists,
							// this one is removed, and srcIndex stays put because the list
							// shifted. Otherwise it is reused with its start moved to address; its
							// size is fixed when the walk ends.
							if (prevZone != null)
							{
								// 現zoneは削除する
								RemoveZone(srcIndex);
							}
							else
							{
								// 現zoneを書き換えた物を次に使う
								srcZone._start = address;
								srcZone._value = value;
								prevZone = srcZone;
								_lastZoneIndex = srcIndex;
								srcIndex++;
							}
						}
						else if (srcZone._start + srcZone._size == end)
						{
							// The zone ends exactly at end. It is absorbed, and a following zone
							// starting at end with an equal value is merged too.
							if (prevZone != null)
							{
								// end point まで削除
								if (srcIndex + 1 < _zoneList.Count)
								{
									nextZone = _zoneList[srcIndex + 1];
									if (nextZone._start == end && nextZone._value.Equals(value))
									{
										// 次のzoneも結合する
										prevZone._size = nextZone._start + nextZone._size - prevZone._start;
										RemoveZone(srcIndex);
										RemoveZone(srcIndex);
										srcIndex--;
										_lastZoneIndex = srcIndex;
									}
									else
									{
										prevZone._size = srcZone._start + srcZone._size - prevZone._start;
										RemoveZone(srcIndex);
										srcIndex--;
										_lastZoneIndex = srcIndex;
									}
								}
								else
								{
									prevZone._size = srcZone._start + srcZone._size - prevZone._start;
									RemoveZone(srcIndex);
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
							}
							else
							{
								if (srcIndex + 1 < _zoneList.Count)
								{
									nextZone = _zoneList[srcIndex + 1];
									if (nextZone._start == end && nextZone._value.Equals(value))
									{
										nextZone._size = nextZone._start + nextZone._size - address;
										nextZone._start = address;
										RemoveZone(srcIndex);
										_lastZoneIndex = srcIndex;
									}
									else
									{
										srcZone._start = address;
										srcZone._size = count;
										srcZone._value = value;
										prevZone = srcZone;
										_lastZoneIndex = srcIndex;
									}
								}
								else
								{
									srcZone._start = address;
									srcZone._size = count;
									srcZone._value = value;
									prevZone = srcZone;
									_lastZoneIndex = srcIndex;
								}
							}
							return;
						}
						else
						{
							// end point を含む
							if (prevZone != null)
							{
								// The zone reaches past end. With an equal value it is absorbed
								// whole; otherwise it keeps only [end, old end) and the growing
								// zone stops at end.
								if (srcZone._value.Equals(value))
								{
									prevZone._size = srcZone._start + srcZone._size - prevZone._start;
									RemoveZone(srcIndex);
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
								else
								{
									srcZone._size = srcZone._start + srcZone._size - end;
									srcZone._start = end;
									prevZone._size = end - prevZone._start;
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
							}
							else
							{
								if (srcZone._value.Equals(value))
								{
									srcZone._size = srcZone._start + srcZone._size - address;
									srcZone._start = address;
									_lastZoneIndex = srcIndex;
								}
								else
								{
									srcZone._size = srcZone._start + srcZone._size - end;
									srcZone._start = end;
									srcZone = new Zone(_parent);
									srcZone._start = address;
									srcZone._size = count;
									srcZone._value = value;
									_zoneList.Insert(srcIndex, srcZone);
									_lastZoneIndex = srcIndex;
								}
							}
							return;
						}
					}
					// Nothing else reaches end. The growing zone, which sits at srcIndex - 1, is
					// stretched to end, or a new zone is inserted where the walk stopped.
					if (prevZone != null)
					{
						prevZone._size = end - prevZone._start;
						srcIndex--;
						_lastZoneIndex = srcIndex;
					}
					else
					{
						srcZone = new Zone(_parent);
						srcZone._start = address;
						srcZone._size = count;
						srcZone._value = value;
						_zoneList.Insert(srcIndex, srcZone);
						_lastZoneIndex = srcIndex;
					}
				}
				else
				{
					// src zone がない
					srcIndex = -srcIndex - 1;
					// src index の位置に zone を追加する。
					if (srcIndex > 0)
					{
						// address lies in a gap. The zone before it seeds the growing zone only if
						// it ends exactly at address with an equal value. Example: [0,5)=A, then
						// Set(5, 3, A) in empty space extends it to [0,8).
						prevZone = _zoneList[srcIndex - 1];
						// 前のzoneと連結可能でなければ使わない
						if (prevZone._start + prevZone._size != address || !prevZone._value.Equals(value))
						{
							prevZone = null;
						}
					}
					else
					{
						// 連結可能なzoneがない
						prevZone = null;
					}
					// Same per-zone rules as the walk above, starting at the first zone after the
					// gap.
					for (; srcIndex < _zoneList.Count; )
					{
						srcZone = _zoneList[srcIndex];
						if (srcZone._start > end)
							break;
						if (srcZone._start == end)
						{
							if (srcZone._value.Equals(value))
							{
								if (prevZone != null)
								{
									prevZone._size = srcZone._start + srcZone._size - prevZone._start;
									RemoveZone(srcIndex);
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
								else
								{
									// zone の開始位置を伸ばす
									srcZone._size = srcZone._start + srcZone._size - address;
									srcZone._start = address;
									_lastZoneIndex = srcIndex;
								}
								return;
							}
							break;
						}
						else if (srcZone._start + srcZone._size < end)
						{
							// 現 zone は中に入る
							if (prevZone != null)
							{
								// src Zone を削除する
								RemoveZone(srcIndex);
							}
							else
							{
								// この zone を切り抜き、次に使う
								srcZone._start = address;
								srcZone._value = value;
								prevZone = srcZone;
								_lastZoneIndex = srcIndex;
								srcIndex++;
							}
						}
						else if (srcZone._start + srcZone._size == end)
						{
							if (prevZone != null)
							{
								if (srcIndex + 1 < _zoneList.Count)
								{
									nextZone = _zoneList[srcIndex + 1];
									if (nextZone._start == end && nextZone._value.Equals(value))
									{
										// 次の zone とつながるので連結する
										prevZone._size = nextZone._start + nextZone._size - prevZone._start;
										RemoveZone(srcIndex);
										RemoveZone(srcIndex);
										srcIndex--;
										_lastZoneIndex = srcIndex;
									}
									else
									{
										prevZone._size = srcZone._start + srcZone._size - prevZone._start;
										RemoveZone(srcIndex);
										srcIndex--;
										_lastZoneIndex = srcIndex;
									}
								}
								else
								{
									prevZone._size = srcZone._start + srcZone._size - prevZone._start;
									RemoveZone(srcIndex);
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
							}
							else
							{
								if (srcIndex + 1 < _zoneList.Count)
								{
									nextZone = _zoneList[srcIndex + 1];
									if (nextZone._start == end && nextZone._value.Equals(value))
									{
										nextZone._size = nextZone._start + nextZone._size - address;
										nextZone._start = address;
										RemoveZone(srcIndex);
										_lastZoneIndex = srcIndex;
									}
									else
									{
										srcZone._start = address;
										srcZone._size = count;
										srcZone._value = value;
										prevZone = srcZone;
										_lastZoneIndex = srcIndex;
									}
								}
								else
								{
									srcZone._start = address;
									srcZone._size = count;
									srcZone._value = value;
									prevZone = srcZone;
									_lastZoneIndex = srcIndex;
								}
							}
							return;
						}
						else
						{
							// end point を含む
							if (prevZone != null)
							{
								if (srcZone._value.Equals(value))
								{
									// src zone を削除して、前の zone を拡張する
									prevZone._size = srcZone._start + srcZone._size - prevZone._start;
									RemoveZone(srcIndex);
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
								else
								{
									// 連結しないので前の zone を拡張して次の zone の開始を伸ばす
									srcZone._size = srcZone._start + srcZone._size - end;
									srcZone._start = end;
									prevZone._size = end - prevZone._start;
									srcIndex--;
									_lastZoneIndex = srcIndex;
								}
							}
							else
							{
								// src zone を拡張して次に使う
								if (srcZone._value.Equals(value))
								{
									srcZone._size = srcZone._start + srcZone._size - address;
									srcZone._start = address;
									_lastZoneIndex = srcIndex;
								}
								else
								{
									// zone を分割して新しい zone を挿入する
									srcZone._size = srcZone._start + srcZone._size - end;
									srcZone._start = end;
									srcZone = new Zone(_parent);
									srcZone._start = address;
									srcZone._size = count;
									srcZone._value = value;
									_zoneList.Insert(srcIndex, srcZone);
									_lastZoneIndex = srcIndex;
								}
							}
							return;
						}
					}
					if (prevZone != null)
					{
						prevZone._size = end - prevZone._start;
						srcIndex--;
						_lastZoneIndex = srcIndex;
					}
					else
					{
						srcZone = new Zone(_parent);
						srcZone._start = address;
						srcZone._size = count;
						srcZone._value = value;
						_zoneList.Insert(srcIndex, srcZone);
						_lastZoneIndex = srcIndex;
					}
				}
			}
			else
			{
				// value が null
				if (srcIndex < 0)
					srcIndex = -srcIndex - 1;
				// src zone search の終了データはある位置は、 srcIndex
				for (; srcIndex < _zoneList.Count; )
				{
					// Null path: clears [address, end) by cutting or removing each zone it
					// overlaps. Zones that start at or after end are left alone.
					srcZone = _zoneList[srcIndex];
					if (srcZone._start >= end)
						return;
					if (srcZone._start < address)
					{
						// zone が指定開始位置を含んでいる
						// address で切断する
						if (srcZone._start + srcZone._size < end)
						{
							// 中に含まれる
							srcZone._size = address - srcZone._start;
							// The zone began before address and ends inside the range, so only its
							// head is kept.
							srcIndex++;
						}
						else if (srcZone._start + srcZone._size == end)
						{
							// 同じサイズ
							srcZone._size = address - srcZone._start;
							return;
						}
						else
						{
							// end point を含んでいる
							// zone を分割して新zoneを挿入して終了
							nextZone = new Zone(_parent);
							// The cleared range lies strictly inside one zone, which splits in
							// two. Example: [0,10)=A, then Set(3, 4, null) gives [0,3)=A and
							// [7,10)=A.
							nextZone._start = end;
							nextZone._size = srcZone._start + srcZone._size - end;
							nextZone._value = srcZone._value;
							srcZone._size = address - srcZone._start;
							srcIndex++;
							_zoneList.Insert(srcIndex, nextZone);
							return;
						}
					}
					else if (srcZone._start + srcZone._size < end)
					{
						// src zone は中に入る
						RemoveZone(srcIndex);
					}
					else if (srcZone._start + srcZone._size == end)
					{
						// src zone と同サイズ
						RemoveZone(srcIndex);
						return;
					}
					else
					{
						// end point を含む
						srcZone._size = srcZone._start + srcZone._size - end;
						// The zone reaches past end, so it keeps only [end, old end).
						srcZone._start = end;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Gets specified address's value.
		/// </summary>
		/// <param name="address">Address to get.</param>
		/// <param name="value">Value to get.</param>
		/// <returns>If succeeded, it returns true. Contrary, it returns false.</returns>
		public bool GetAddress(long address, out T value)
		{
			// An address with no zone gives false and default(T); an address outside [0, Length)
			// throws.
			if (address < 0 || address >= _length)
				throw new AmnesiaException("address out of range");
			Zone zone;
			int zoneInd;
			GetZone(address, out zone, out zoneInd);
			if (zone == null)
			{
				value = default(T);
				return false;
			}
			value = zone._value;
			return true;
		}

		/// <summary>   
		/// Gets specified address's value, address and size.
		/// </summary>
		/// <param name="address">Address to get.</param>
		/// <param name="valueOut">Value to get.</param>
		/// <param name="addressOut">Address to get.</param>
		/// <param name="countOut">Size to get.</param>
		/// <returns>If succeeded, it returns true. Contrary, it returns false.</returns>
		public bool GetAddress(long address, out T valueOut, out long addressOut, out long countOut)
		{
			if (address < 0 || address >= _length)
				throw new AmnesiaException("address out of range");
			Zone zone;
			int zoneInd;
			GetZone(address, out zone, out zoneInd);
			if (zone == null)
			{
				// -1 for address and count marks the not-found case.
				addressOut = -1;
				countOut = -1;
				valueOut = default(T);
				return false;
			}
			addressOut = zone._start;
			countOut = zone._size;
			valueOut = zone._value;
			return true;
		}

		/// <summary>   
		/// Gets specified index's value.
		/// </summary>
		/// <param name="index">Index to get.</param>
		/// <param name="valueOut">Value to get.</param>
		public void GetIndex(int index, out T valueOut)
		{
			if (index < 0 || index >= _zoneList.Count)
				throw new AmnesiaException("index out of range");
			Zone zone = _zoneList[index];
			// Moves the lookup hint so that a following GetZone near this zone hits at once.
			_lastZoneIndex = index;
			valueOut = zone._value;
		}

		/// <summary>   
		/// Gets specified index's value, address and size.
		/// </summary>
		/// <param name="index">Index to get.</param>
		/// <param name="valueOut">Value to get.</param>
		/// <param name="addressOut">Address to get.</param>
		/// <param name="countOut">Size to get.</param>
		public void GetIndex(int index, out T valueOut, out long addressOut, out long countOut)
		{
			if (index < 0 || index >= _zoneList.Count)
				throw new AmnesiaException("index out of range");
			Zone zone = _zoneList[index];
			_lastZoneIndex = index;
			addressOut = zone._start;
			countOut = zone._size;
			valueOut = zone._value;
		}

		/// <summary>   
		/// Gets address's zone index.
		/// </summary>
		/// <param name="address">Address to search zone index.</param>
		/// <returns>If found, it returns Index to address. If not found, it returns -(insertion index) - 1.</returns>
		public int IndexOf(long address)
		{
			Zone zone;
			int index;
			// Throws outside [0, Length). A negative result -(i) - 1 means no zone covers the
			// address and i is where one would be inserted.
			GetZone(address, out zone, out index);
			return index;
		}
		private void GetZone(long address, out Zone zoneOut, out int indexOut)
		{
			// Every caller's range check depends on this throw.
			if (address < 0 || address >= _length)
				throw new AmnesiaException("Argument invalid");
			if (_zoneList.Count == 0)
			{
				zoneOut = null;
				indexOut = -1;
				return;
			}
			Zone zone;
			int startInd, endInd;
			if (_lastZoneIndex >= 0)
			{
				// Fast path: the cached zone usually covers repeated or nearby addresses.
				zone = _zoneList[_lastZoneIndex];
				if (zone._start <= address && address < zone._start + zone._size)
				{
					zoneOut = zone;
					indexOut = _lastZoneIndex;
					return;
				}
				else if (address > zone._start)
				{
					// The address lies after the cached zone, so the search runs between it and
					// the last zone. The last zone is tested first so that addresses past every
					// zone return quickly.
					startInd = _lastZoneIndex;
					endInd = _zoneList.Count - 1;
					// The cached zone is the last one, so no zone follows; the insertion point is
					// Count.
					if (_lastZoneIndex == endInd)
					{
						zoneOut = null;
						indexOut = -_zoneList.Count - 1;
						return;
					}
					zone = _zoneList[endInd];
					if (zone._start + zone._size <= address)
					{
						zoneOut = null;
						indexOut = -_zoneList.Count - 1;
						return;
					}
					else if (zone._start <= address && address < zone._start + zone._size)
					{
						_lastZoneIndex = endInd;
						zoneOut = zone;
						indexOut = endInd;
						return;
					}
				}
				else
				{
					// The address lies before the cached zone, so the search runs from zone 0 up
					// to the cached zone.
					startInd = 0;
					if (_lastZoneIndex == startInd)
					{
						zoneOut = null;
						indexOut = -1;
						return;
					}
					zone = _zoneList[startInd];
					// The address is before the first zone, so the insertion point is 0 and the
					// result is -1.
					if (address < zone._start)
					{
						zoneOut = null;
						indexOut = -1;
						return;
					}
					else if (zone._start <= address && address < zone._start + zone._size)
					{
						_lastZoneIndex = startInd;
						zoneOut = zone;
						indexOut = startInd;
						return;
					}
					endInd = _lastZoneIndex;
				}
			}
			else
			{
				// No hint is available, so the first zone and then the last zone are tried before
				// the binary search.
				startInd = 0;
				zone = _zoneList[startInd];
				if (address < zone._start)
				{
					zoneOut = null;
					indexOut = -1;
					return;
				}
				else if (zone._start <= address && address < zone._start + zone._size)
				{
					_lastZoneIndex = startInd;
					zoneOut = zone;
					indexOut = startInd;
					return;
				}
				if (_zoneList.Count == 1)
				{
					zoneOut = null;
					indexOut = 1;
					return;
				}
				else
				{
					endInd = _zoneList.Count - 1;
					zone = _zoneList[endInd];
					if (zone._start + zone._size < address)
					{
						zoneOut = null;
						indexOut = -_zoneList.Count - 1;
						return;
					}
					else if (zone._start <= address && address < zone._start + zone._size)
					{
						_lastZoneIndex = endInd;
						zoneOut = zone;
						indexOut = endInd;
						return;
					}
				}
			}
			int mid;
			// Invariant: address is at or past the end of zone startInd and before the end of zone
			// endInd. When they become neighbours, no zone covers it and endInd is the insertion
			// point. Example: zones [0,5), [10,15), [20,25), [30,35) with hint 0 and address 17
			// give mid 1 (startInd 1), then mid 2 (endInd 2), and the result is -3.
			while ((mid = endInd - startInd) > 1)
			{
				mid = mid / 2 + startInd;
				zone = _zoneList[mid];
				if (address < zone._start)
					endInd = mid;
				else if (zone._start + zone._size <= address)
					startInd = mid;
				else
				{
					_lastZoneIndex = mid;
					zoneOut = zone;
					indexOut = mid;
					return;
				}
			}
			zoneOut = null;
			indexOut = -(endInd + 1);
		}
		/// <summary>
		/// Disposes the zone first so it drops its parent and skips its finalizer.
		/// </summary>
		private void RemoveZone(int index)
		{
			((System.IDisposable)_zoneList[index]).Dispose();
			_zoneList.RemoveAt(index);
			// Keeps the hint a valid index, or -1 once the list is empty.
			if (_lastZoneIndex >= _zoneList.Count)
				_lastZoneIndex = _zoneList.Count - 1;
		}

		#region IPackUpable メンバ

		/// <summary>
		/// Does nothing after Dispose, because the parent is null then.
		/// </summary>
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
			// True once Dispose has cleared the parent.
			get { return _parent == null; }
		}

		void System.IDisposable.Dispose()
		{
			// Errors from Clear are swallowed so that the parent is always dropped and
			// finalization is always suppressed.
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
			// The map and all its zones must point at the same parent for PackUp forwarding to
			// agree.
			for (int i = 0; i < ZoneCount; ++i)
				((IPackUpable)_zoneList[i]).SetParent(parent);
		}

		#endregion

		/// <summary>
		/// Checks only the order and that zones do not overlap; it does not check merging or the
		/// length.
		/// </summary>
		internal bool InternalTest()
		{
			if (_zoneList.Count <= 1)
				return true;
			Zone zone = _zoneList[0];
			Zone newZone;
			for (int i = 1; i < _zoneList.Count; i++)
			{
				newZone = _zoneList[i];
				if (newZone._start < (zone._start + zone._size))
					return false;
				zone = newZone;
			}
			return true;
		}

		/// <summary>
		/// Represents a zone of NullMap&lt;T&gt;.
		/// </summary>
		public sealed class Zone : IPackUpable, System.IDisposable
		{
			/// <summary>
			/// The zone covers [_start, _start + _size). Set modifies these fields in place.
			/// </summary>
			internal long _start, _size;
			internal T _value;
			private IPackUpable _parent;

			internal Zone(IPackUpable parent)
			{
				_parent = parent;
			}

			/// <summary>
			/// Forwards PackUp unless Dispose has already suppressed finalization.
			/// </summary>
			~Zone()
			{
				((IPackUpable)this).PackUp();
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
				// Reports false in every case, whatever the parent link holds.
				get { return false; }
			}

			void System.IDisposable.Dispose()
			{
				_parent = null;
				System.GC.SuppressFinalize(this);
			}

			void IPackUpable.SetParent(IPackUpable parent)
			{
				_parent = parent;
			}

			#endregion
		}
	}
}
