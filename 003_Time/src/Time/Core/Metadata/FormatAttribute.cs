using System;

namespace TIME.Core.Metadata
{
	/// <summary>
	/// Names the file format (e.g. "Ascii") that a data file IO class reads and writes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class FormatAttribute : Attribute
	{
		private readonly string _format;

		public FormatAttribute(string format)
		{
			_format = format;
		}

		public string Format
		{
			get { return _format; }
		}
	}
}
