/*
 * Holds one block of unmanaged process-heap memory and a BooleanLinearMap that marks which bytes
 * the application has written. Write copies data in and marks those bytes; Read copies data out;
 * both set _age from WindowManager.GetTime. FromShadow fills the unmarked gaps from an IShadow.
 * ToShadow writes only the marked zones back, growing the shadow first. SetLength frees and
 * reallocates the buffer and clears the map, so neither contents nor marks survive a resize.
 */
using System;

namespace TIME.Amnesia
{
	internal sealed class Window : IDisposable, IPackUpable
	{
		internal int _length;
		private unsafe byte* _buffer;
		internal long _age;
		internal BooleanLinearMap _dataMap;
		internal bool _dataTaken;


		private AmnesiaStream _stream;
		internal AmnesiaStream Stream
		{
			get { return _stream; }
			set { _stream = value; }
		}

		internal int AddressSize { get { return (int)_dataMap.Length; } }

		#region Constructors and destructors
		internal Window()
		{
			_dataMap = new BooleanLinearMap(_parent);
		}

		~Window() { ((IPackUpable)this).PackUp(); }

		#endregion

		#region Setters and resizers
		internal void SetAddressSize(int size)
		{
			// Resizes the map and then sets its whole range to false, so every byte counts as
			// unwritten afterwards.
			_dataMap.SetLength(size, false);
			if (size > 0)
				_dataMap.SetValue(0, size, false);
		}

		internal unsafe void SetLength(int length)
		{
			if (length == _length) return;

			// The old block is freed before the new one is allocated, so a length change always
			// discards the existing contents.
			if (_buffer != null) if (0 == Kernel32.HeapFree(Kernel32.ProcessHeap, Kernel32.HeapFlag.ZERO,
				 _buffer)) throw new AmnesiaException("Kernel32.HeapFree Error code: " + Kernel32.GetLastError());

			if (length == 0)
			{
				_buffer = null;
				_length = 0;
				SetAddressSize(0);
				return;
			}
			else 
				_buffer = (byte*)Kernel32.HeapAlloc(Kernel32.ProcessHeap, Kernel32.HeapFlag.HEAP_ZERO_MEMORY, length);

			// If the allocation fails, the length and the map are reset to zero before throwing,
			// so the window is left with no buffer and no addresses.
			if (_buffer == null)
			{
				_length = 0;
				this.SetAddressSize(0);
				throw new AmnesiaException("Kernel32.HeapAlloc Error code: " + Kernel32.GetLastError());
			}

			_length = length;
			if (length != _dataMap.Length)
				this.SetAddressSize(length);

		}

		#endregion

		#region Size converters
		/// <summary>
		/// Rounds up to a power of two between 1024 and 8388608, and zero stays zero. For example,
		/// 3000 doubles 1024 to 2048 and then to 4096.
		/// </summary>
		internal static int ValidSize(int size)
		{
			if ((size == 0)) return 0;
			if ((size <= 1024)) return 1024;
			if (size >= 8388608) return 8388608;

			int e = 1024;
			while (size > e)
				e <<= 1;
			return e;
		}

		#endregion

		#region Read/Write
		internal unsafe int Read(byte* buffer, long position, int count)
		{
			if (position < 0 || count < 0 || position > _length)
			{
				throw new AmnesiaException("Argument out of range");
			}
			// Reads past the end are truncated: with _length 4096, position 4000 and count 200, 96
			// bytes are copied and 96 is returned.
			if ((position + count) > _length) count = (int)(_length - position);

			Copy(_buffer + position, buffer, count);

			_age = WindowManager.GetTime();
			return count;
		}

		internal unsafe void Write(long position, byte* buffer, int count)
		{
			if (position < 0 || count < 0 || (position + count) > _length)
			{
				throw new AmnesiaException("Argument out of range"); }
			Copy(buffer, _buffer + position, count);

			_age = WindowManager.GetTime();
			// Marks the copied range as written, so ToShadow saves it and FromShadow does not
			// overwrite it.
			_dataMap.SetValue(position, count, true);

		}

		/// <summary>
		/// Overlap-aware copy. When dst is below src it copies forward; when dst is above src it
		/// copies backward from the ends. Equal pointers copy nothing.
		/// </summary>
		private static unsafe void Copy(void* src, void* dst, int count)
		{
			if ((ulong)dst < (ulong)src)
			{
				#region From beginning

				// Long moves are used only when the pointers are at least eight bytes apart, so an
				// eight-byte store cannot overwrite source bytes not yet read. Closer overlaps use
				// int or byte moves.
				if ((((byte*)src - (byte*)dst) / 1) >= sizeof(long))
				{
					long* srcLong = (long*)src;
					long* dstLong = (long*)dst;

					const int longSize = sizeof(long);
					const int loopSize = longSize * 4;
					for (; count >= loopSize; count -= loopSize)
					{
						*(dstLong++) = *(srcLong++);
						*(dstLong++) = *(srcLong++);
						*(dstLong++) = *(srcLong++);
						*(dstLong++) = *(srcLong++);
					}

					for (; count >= longSize; count -= longSize)
						*(dstLong++) = *(srcLong++);

					src = srcLong;
					dst = dstLong;
				}
				else if ((((byte*)src - (byte*)dst) / 1) >= sizeof(int))
				{
					int* srcInt = (int*)src;
					int* dstInt = (int*)dst;

					const int intSize = sizeof(int);
					const int loopSize = intSize * 4;
					for (; count >= loopSize; count -= loopSize)
					{
						*(dstInt++) = *(srcInt++);
						*(dstInt++) = *(srcInt++);
						*(dstInt++) = *(srcInt++);
						*(dstInt++) = *(srcInt++);
					}

					for (; count >= intSize; count -= intSize)
						*(dstInt++) = *(srcInt++);

					src = srcInt;
					dst = dstInt;
				}

				byte* s = (byte*)src;
				byte* d = (byte*)dst;

				while (count-- > 0)
					*(d++) = *(s++);

				return;
				#endregion
			}

			if ((ulong)dst > (ulong)src)
			{
				#region From End

				// Both pointers start past the end so the pre-decrement loops copy the tail first.
				// For example, count 20 with long moves copies two longs and then four single
				// bytes.
				src = (byte*)src + count;
				dst = (byte*)dst + count;


				if ((((byte*)dst - (byte*)src) / 1) >= sizeof(long))
				{

					long* srcLong = (long*)src;
					long* dstLong = (long*)dst;

					const int longSize = sizeof(long);
					const int loopSize = longSize * 4;
					for (; count >= loopSize; count -= loopSize)
					{
						*(--dstLong) = *(--srcLong);
						*(--dstLong) = *(--srcLong);
						*(--dstLong) = *(--srcLong);
						*(--dstLong) = *(--srcLong);
					}

					for (; count >= longSize; count -= longSize)
						*(--dstLong) = *(--srcLong);

					src = srcLong;
					dst = dstLong;
				}
				else if ((((byte*)dst - (byte*)src) / 1) >= sizeof(int))
				{
					int* srcInt = (int*)src;
					int* dstInt = (int*)dst;

					const int intSize = sizeof(int);
					const int loopSize = intSize * 4;
					for (; count >= loopSize; count -= loopSize)
					{
						*(--dstInt) = *(--srcInt);
						*(--dstInt) = *(--srcInt);
						*(--dstInt) = *(--srcInt);
						*(--dstInt) = *(--srcInt);
					}

					for (; count >= intSize; count -= intSize)
						*(--dstInt) = *(--srcInt);

					src = srcInt;
					dst = dstInt;
				}

				byte* s = (byte*)src;
				byte* d = (byte*)dst;

				while (count-- > 0)
					*(--d) = *(--s);

				#endregion
			}
		}

		#endregion

		#region Implementaion of IPackUpable
		private bool _isPackedUp;

		void IPackUpable.PackUp()
		{
			if (_isPackedUp) return;
			if (_parent != null) { _parent.PackUp(); return; }
			// PERF: https://msdn.microsoft.com/en-us/library/system.gc.suppressfinalize.aspx
			((IDisposable)this).Dispose();
		}

		private IPackUpable _parent;
		IPackUpable IPackUpable.Parent { get { return _parent; } }
		bool IPackUpable.IsPackedUp { get { return _isPackedUp; } }
		public void SetParent(IPackUpable parent) { _parent = parent; ((IPackUpable)_dataMap).SetParent(parent); }
		#endregion

		#region Implementation of IDisposable
		public void Dispose()
		{
			try
			{
				SetLength(0);
				((IDisposable)_dataMap).Dispose();
				_isPackedUp = true;
				GC.SuppressFinalize(this);
			}
			catch { }
		}

		/// <summary>
		/// Clears all _length bytes in blocks of four longs, then single longs, then the remaining
		/// bytes. The written map is left unchanged.
		/// </summary>
		internal unsafe void ZeroBuffer()
		{
			int count = _length;
			long* p = (long*)_buffer;

			while (count >= sizeof(long) * 4)
			{
				*(p++) = 0;
				*(p++) = 0;
				*(p++) = 0;
				*(p++) = 0;
				count -= sizeof(long) * 4;
			}
			while (count >= sizeof(long))
			{
				*(p++) = 0;
				count -= sizeof(long);
			}

			byte* b = (byte*)p;
			while (count-- > 0)
				*(b++) = 0;
		}
		#endregion

		internal unsafe void ToShadow(IShadow shadow, long shadowPosition)
		{
			// Ensures the shadow covers the whole window before writing, so every zone written
			// below lies within the shadow's length.
			if (shadow.Length < shadowPosition + _dataMap.Length)
			{
				shadow.SetLength(shadowPosition + _dataMap.Length);
			}

			for (int z = 0; z < _dataMap.ZoneCount; z++)
			{
				var zone = _dataMap.GetZoneInd(z);
				if (zone._value)
				{
					shadow.Write(shadowPosition + zone._start, _buffer + zone._start, (int)zone._size);
				}


			}

			AmnesiaStats._windowsFlushed++;
		}

		internal unsafe void FromShadow(IShadow shadow, long shadowPosition)
		{
			int count = 0;
			int total = 0;
			int i = 0;

			// A window that starts at or past the shadow's end has nothing to load, so it is only
			// stamped and flagged as taken.
			if (shadowPosition >= shadow.Length)
			{
				_age = WindowManager.GetTime();
				AmnesiaStats._windowsTaken++;
				_dataTaken = true;
				return;
			}

			// Walks the zones in order, with total as the window offset reached so far. Written
			// zones are skipped to keep application data, and unwritten zones are read from the
			// shadow at the same offset.
			while (total < _dataMap.Length)
			{
				var zone = _dataMap.GetZoneInd(i);
				if (zone._value)
				{
					total = (int)(zone._start + zone._size);
					i++;
				}
				else
				{
					// A gap that runs past the shadow's end is read only up to that end, and the
					// walk stops there.
					if ((shadowPosition + (zone._start + zone._size)) > shadow.Length)
					{
						if (shadowPosition + (total) >= shadow.Length) break;

						count = shadow.Read(_buffer + total, shadowPosition + total, (int)(shadow.Length - shadowPosition - total));
						if (count != (int)(shadow.Length - shadowPosition - zone._start)) throw new AmnesiaException("Shadow read error");

						break;
					}
					else
					{
						count = shadow.Read(_buffer + total, shadowPosition + total, (int)zone._size);
						if (count != zone._size) throw new AmnesiaException("Shadow read error");

						total += (int)zone._size;
						i++;
					}
				}
			}

			_age = WindowManager.GetTime();
			AmnesiaStats._windowsTaken++;
			_dataTaken = true;
		}
	}
}
