/*
 * Keeps a fixed pool of CommonShadow files in a temporary directory, hands out their space to
 * callers as lists of ShadowSegment, and takes back, resizes and compacts that space. The static
 * constructor first deletes leftover subdirectories under the Amnesia temp folder. It then creates
 * a new directory named from the current local time, with eight shadow files Shadow_0 to Shadow_7.
 * A segment is matched to its shadow by reference against SourceShadow. PackUp disposes every
 * shadow and removes the whole directory.
 */
namespace TIME.Amnesia
{
	internal static class ShadowManager
	{
		private static string _shadowDirectory;
		private static System.Collections.Generic.List<CommonShadow> _shadows;
		/// <summary>
		/// _shadowCount is the pool size the constructor fills up to; _shadowNumber is the suffix
		/// for the next file name.
		/// </summary>
		private static int _shadowCount;
		private static int _shadowNumber;

		static ShadowManager()
		{
			_shadows = new System.Collections.Generic.List<CommonShadow>();
			_shadowCount = 8;
			System.DateTime dateTime = System.DateTime.Now;
			// A leftover directory that cannot be deleted is skipped, and any failure here is
			// ignored.
			try
			{
				if (System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "Amnesia\\"))
				{
					string[] directories = System.IO.Directory.GetDirectories(System.IO.Path.GetTempPath() + "Amnesia\\");
					foreach (string item in directories)
					{
						try
						{
							System.IO.Directory.Delete(item, true);
						}
						catch { }
					}
				}
			}
			catch { }
			// The name has one-second resolution. If the directory already exists it is reused
			// rather than created.
			_shadowDirectory = System.IO.Path.GetTempPath() + "Amnesia\\" +
				dateTime.Year.ToString() + "-" + dateTime.Month.ToString() + "-" + dateTime.Day.ToString() + "-" +
				dateTime.Hour.ToString() + "-" + dateTime.Minute.ToString() + "-" + dateTime.Second.ToString() + "\\";
			if (!System.IO.Directory.Exists(_shadowDirectory))
				System.IO.Directory.CreateDirectory(_shadowDirectory);
			while (_shadows.Count < _shadowCount)
			{
				_shadows.Add(new CommonShadow(AmnesiaStreamManager._cleaner, _shadowDirectory + "Shadow_" + _shadowNumber.ToString()));
				_shadowNumber++;
			}
		}

		/// <summary>
		/// Each stream gets its own TempShadow; the pool is not used here.
		/// </summary>
		internal static TempShadow GetShadow(AmnesiaStream stream)
		{
			return new TempShadow(stream);
		}
		private static void ReturnShadow(IShadow shadow)
		{
			shadow.Dispose();
		}

		internal static System.Collections.Generic.List<ShadowSegment> GetShadowSegment(long length, IPackUpable parent)
		{
			// Length 0 returns an empty list.
			System.Collections.Generic.List<ShadowSegment> ret = new System.Collections.Generic.List<ShadowSegment>();
			if (length == 0)
				return ret;
			CommonShadow shadow;
			int minShadowInd = 0;
			// Tracks the smallest shadow seen so far, which takes any shortfall.
			long minSize = _shadows[0].Length;
			for (int i = 0; i < _shadows.Count; i++)
			{
				shadow = _shadows[i];
				if (shadow.Length < minSize)
				{
					minSize = shadow.Length;
					minShadowInd = i;
				}
				// Takes free space from each shadow in turn, up to the amount still needed.
				// Example: a request of 100, with 60 free in shadow 0 and 40 in shadow 1, gives
				// two segments and stops.
				System.Collections.Generic.List<ShadowSegment> segments = shadow.GetFreeSpace(length, parent);
				ret.AddRange(segments);
				for (int j = 0; j < segments.Count; j++)
				{
					length -= segments[j].Length;
				}
				if (length == 0)
					break;
			}
			if (length > 0)
			{
				// The remaining amount comes as one new segment on the smallest shadow visited.
				ret.Add(_shadows[minShadowInd].GetNewSpace(length, parent));
				length = 0;
			}
			return ret;
		}
		internal static void ReturnShadowSegment(ShadowSegment segment)
		{
			int i = 0;
			for (; i < _shadows.Count; i++)
			{
				if (_shadows[i] == segment.SourceShadow) break;
			}
			// Space is returned to the owning shadow before the segment is disposed.
			_shadows[i].ReturnSpace(segment);
			((System.IDisposable)segment).Dispose();
		}
		internal static long ResizeShadowSegment(ShadowSegment segment, long length)
		{
			int i = 0;
			for (; i < _shadows.Count; ++i)
			{
				if (_shadows[i] == segment.SourceShadow) break;
			}
			// Returns whatever ResizeSpace reports for the segment.
			return _shadows[i].ResizeSpace(segment, length);
		}

		internal static void PackUp()
		{
			try
			{
				string address;
				foreach (CommonShadow shadow in _shadows)
				{
					// The path is read before Dispose so the file can still be deleted afterwards.
					address = shadow.Address;
					((System.IDisposable)shadow).Dispose();
					try
					{
						System.IO.File.Delete(address);
					}
					catch { }
				}
				// Recursive delete removes anything the per-file deletes missed; failures are
				// ignored.
				System.IO.Directory.Delete(_shadowDirectory, true);
			}
			catch { }
		}
		internal static void CompactShadowFiles()
		{
			CommonShadow shadow;
			for (int i = 0; i < _shadows.Count; ++i)
			{
				shadow = _shadows[i];
				// Each shadow compacts its own file, in pool order.
				shadow.Compact();
			}
		}
	}
}
