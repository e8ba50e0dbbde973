using System;

namespace TIME.DataTypes.IO
{
	/// <summary>
	/// An indicator that a DataFileIO has the initial behaviour that specifies to open
	/// a stream from the filename in a binary mode and read or write from it. An attribute tag.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class Binary : Attribute
	{
		public Binary()
		{
		}
	}
}
