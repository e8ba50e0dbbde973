using System;
using System.Collections.Generic;


namespace TIME.Tools.InitialStateMementos
{
	public class ObjectElementComparer : IEqualityComparer<object> 
		{
		#region IEqualityComparer<Object> Members

		bool IEqualityComparer<object>.Equals(object x, object y)
			{
			// equality base on object references (not * default behaviour based on Equals comparisons
			return (x == y);
			}

		int IEqualityComparer<object>.GetHashCode(object obj)
			{
			// because there is no other order imposed on the elements of this Dictionary, we just return
			// a constant (0) as our hashcode to avoid unnecessary performance issues where Equals(obj) methods
			// might be overridden for any object
			return 0;
			}

		#endregion
		} 

}
