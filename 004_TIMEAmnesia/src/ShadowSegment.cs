/*
 * Presents a byte range of a shared CommonShadow as its own zero-based stream. Reads and writes
 * add the segment's offset before they are passed to the shadow, and reads are cut off at the
 * segment's length. ReMap moves or resizes the view in place. When a parent is set, PackUp hands
 * the call to the parent. Only a segment with no parent marks itself packed up and suppresses its
 * finalizer.
 */
using System;

namespace TIME.Amnesia
{
	internal sealed class ShadowSegment : IPackUpable, IDisposable
	{
		private CommonShadow _shadow;
		private long _length;
		private long _offset;

		internal ShadowSegment(IPackUpable parent, CommonShadow shadow, long offset, long count)
		{
			_parent = parent;
			_shadow = shadow;
			_offset = offset;
			_length = count;
		}

		~ShadowSegment() { ((IPackUpable)this).PackUp(); }
		internal long Length { get { return _length; } }

		internal unsafe int Read(byte* buffer, long position, int count)
		{
			// Clamps the request at the segment end: with length 100, position 90 and count 20,
			// only 10 bytes are requested from the shadow.
			if ((position + count) > _length)
				count = (int)(_length - position);
			return _shadow.Read(buffer, _offset + position, count);
		}

		internal unsafe void Write(long position, byte* buffer, int count)
		{
			_shadow.Write(_offset + position, buffer, count);
		}

		#region Implementation of IPackUpable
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
		void IPackUpable.SetParent(IPackUpable parent) { _parent = parent; }
		#endregion

		#region Implementaion of IDisposable
		void IDisposable.Dispose()
		{
			// When you dispose a shadow, all shadow segments from this file is invalid.
			_isPackedUp = true;
			GC.SuppressFinalize(this);
		}
		#endregion

		internal CommonShadow SourceShadow
		{
			get { return _shadow; }
		}

		internal long SourceOffset
		{
			get { return _offset; }
		}

		internal void ReMap(long offset, long count)
		{
			_offset = offset;
			_length = count;
		}
	}
}
