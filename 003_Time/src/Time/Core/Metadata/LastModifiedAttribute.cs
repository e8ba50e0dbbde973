using System;
namespace TIME.Core.Metadata
{
	/// <summary>
	/// Specify the date of the most recent change to a class
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class LastModifiedAttribute : Attribute
	{
		readonly string _date;
		
		public LastModifiedAttribute(string dt)
		{
			_date= dt;
		}
    
        /// <summary>
		/// Get the Last Modified Date present
		/// </summary>
		public string LastModifiedDate
		{
			get {
				return _date;
			}
		}
		public override string ToString ()
		{
			return base.ToString () + "(date: " + _date + ")";
		}
    
	}
}
