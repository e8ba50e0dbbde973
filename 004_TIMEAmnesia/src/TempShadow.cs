using System;
using System.Collections.Generic;

namespace TIME.Amnesia
{
	sealed internal class TempShadow : IShadow, IPackUpable, IDisposable
	{
		private LinearMap<ShadowSegment> _shadowMap;
		private BooleanLinearMap _dataMap;

		internal TempShadow(IPackUpable parent) 
		{ 
			_parent = parent; 
			_shadowMap = new LinearMap<ShadowSegment>(parent);
			_dataMap = new BooleanLinearMap(parent);
		}

		~TempShadow() { ((IPackUpable)this).PackUp(); }

		#region Implementstion of IShadow
		BooleanLinearMap IShadow.DataMap
		{
			get { return _dataMap; }
		}

		long IShadow.Length
		{
			get { return _shadowMap.Length; } 
		}

		unsafe int IShadow.Read(byte* buffer, long position, int count)
		{
			/***              count
			 *          +--------------+
			 *  Start   |              |   End
			 *    +-----|-------+      |   +-----+-----+----+
			 *    |     |*******|      |   |     |     |    |
			 *    |     |*******|      |   |     |     |    |
			 *    +-----|-------+      |   +-----+-----+----+
			 *          |              |
			 *          +--------------+
			 *
			 *
			 *  DataMap denotes possitions that is written by the application.
			 *  ShadowMap denotes possitions that is read from disk or simmilar.
			 *  ZoneMaps progress through the file simultainious.
			 * 
			 *  Read calculates which parts cannot be read from Shadowfile but instead is written by the application.
			 *  The total length of Shadow is the sum of the lengths.
			 */
			long s = position;

			int i;
			int read;
			int dataMapIndex = _dataMap.GetIndex(position);
			BooleanLinearMap.Zone dataKey;
			int shadowMapIndex = _shadowMap.GetIndex(position);
			while (count > 0)
			{
				dataKey = _dataMap.GetZoneInd(dataMapIndex);
				LinearMap<ShadowSegment>.Zone shadowMapKey = _shadowMap.GetZoneInd(shadowMapIndex);

				if (dataKey._start + dataKey._size < shadowMapKey._start + shadowMapKey._size)
				{
					if ((position + count) <= (dataKey._start + dataKey._size))
					{
						read = count;
						
					}
					else
					{							
						read = (int)(dataKey._start + dataKey._size - position);
						
						dataMapIndex++;
					}
				}
				else if (dataKey._start + dataKey._size > shadowMapKey._start + shadowMapKey._size)
				{
					if ((position + count) < (shadowMapKey._start + shadowMapKey._size))
					{
						read = count;

						
					}
					else
					{
						read = (int)(shadowMapKey._start + shadowMapKey._size - position);

						shadowMapIndex++;
					}
								
				}
				else
				{
					if ((position + count) <= (dataKey._start + dataKey._size))
					{
						read = count;

						
					}
					else 
					{
						
						read = (int)(dataKey._start + dataKey._size - position);


						dataMapIndex++;
						shadowMapIndex++;
						
					}
				}
				if (!dataKey._value)
				{
					count -= read; position += read; buffer += read;	// And so we skip it
					continue;
				}

				i = shadowMapKey._value.Read(
					buffer,
					position - shadowMapKey._start,
					read);
				count -= i; position += i; buffer += i;
				if (i != read)
				{  // The shadow doesn't supoort more reads than the Total length;
					break;
				}
			}
			return (int)(position - s);
		}

		void IShadow.SetLength(long length)
		{
			if (length == _shadowMap.Length)  return ;

			LinearMap<ShadowSegment>.Zone zone = null;

			List<ShadowSegment> lstSeg;

			if (length > _shadowMap.Length)
			{
				// If there if files already exists, we we resize the last of them, instead of getting a new
				if (_shadowMap.ZoneCount > 0)
				{
					zone = _shadowMap.GetZoneInd(_shadowMap.ZoneCount - 1);
					long extention = ShadowManager.ResizeShadowSegment(zone._value, length - zone._start);

					if (extention != zone._size)
					{
						_shadowMap.SetLength(zone._start + extention, zone._value);
						_dataMap.SetLength(_shadowMap.Length, false);
					}
				}
				if (_shadowMap.Length != length)
				{
					// else we need some more, so we increase a file
					lstSeg = ShadowManager.GetShadowSegment(length - _shadowMap.Length, _parent);
					foreach (ShadowSegment seg in lstSeg)
					{
						_shadowMap.SetLength(_shadowMap.Length + seg.Length, seg);
						_dataMap.SetLength(_shadowMap.Length, false);
					}
				}
			}
			else // Shortend. The last file is truncated
			{
				while (_shadowMap.Length > length)
				{
					zone = _shadowMap.GetZoneInd(_shadowMap.ZoneCount - 1);
					if (zone._start >= length)
					{
						ShadowManager.ReturnShadowSegment(zone._value); // zone._value is a ShadowSegment. This routine basically calls the dispose method of IShadow
						_shadowMap.SetLength(zone._start, null);
						_dataMap.SetLength(_shadowMap.Length, false);
					}
					else
						break;
				}
				if (_shadowMap.Length > length)
				{
					if (ShadowManager.ResizeShadowSegment(
						zone._value,
						length - zone._start)
						 != length - zone._start)
						throw new AmnesiaException("ShadowManager.ResizeShadowSegment failed");

					_shadowMap.SetLength(length, null);
					_dataMap.SetLength(length, false);
				}
			}
		}

		unsafe void IShadow.Write(long position, byte* buffer, int count)
		{
			/***              count
			 *          +--------------+
			 *  pos0    |              |   End
			 *    +-----|-------+      |   +-----+-----+----+
			 *    |     |*******|      |   |     |     |    |
			 *    |     |*******|      |   |     |     |    |
			 *    +-----|-------+      |   +-----+-----+----+
			 *          |              |
			 *          +--------------+
			 *
			 *
			 *  ShadowMap denotes possitions that is read from disk or simmilar.
			 *  ZoneMaps progress through the file simultainious.
			 * 
			 *  Write calculates which parts is in which ShadowFile and then delegates the actual write to corresponding IShadow.
			 */
			
			if (count == 0) return;

			int write;
			int shadowMapIndex = _shadowMap.GetIndex(position);

			while (count > 0)
			{
				LinearMap<ShadowSegment>.Zone shadowMapKey = _shadowMap.GetZoneInd(shadowMapIndex);
				if ((position + count) <= (shadowMapKey._start + shadowMapKey._size))
				{
					write = count;
				}
				else
				{
					write = (int)(shadowMapKey._start + shadowMapKey._size - position);
					shadowMapIndex++;
				}

				shadowMapKey._value.Write(position - shadowMapKey._start, buffer, write);
				_dataMap.SetValue(position, write, true);

				count -= write; position += write; buffer += write;
			}
		}

		bool IShadow.CanRead { get { return true; } }
		bool IShadow.CanWrite { get { return true; } }
		#endregion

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
		void IPackUpable.SetParent(IPackUpable parent) 
		{ 
			_parent = parent;
			((IPackUpable)_shadowMap).SetParent(parent);
			((IPackUpable)_dataMap).SetParent(parent);
		}
		#endregion

		#region Implementaion of IDisposable
		void IDisposable.Dispose()
		{
			// Returning shadow segments doesn't really matter, but it helps
			// TempShadow can double dispose sometimes since IsPackedUp is false.
			try
			{
				for (int i = 0; i < _shadowMap.ZoneCount; i++)
					ShadowManager.ReturnShadowSegment(_shadowMap.GetZoneInd(i)._value);
				
				((IDisposable)_shadowMap).Dispose();
				((IDisposable)_dataMap).Dispose();
				
			}
			catch { }
			_isPackedUp = true;
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
