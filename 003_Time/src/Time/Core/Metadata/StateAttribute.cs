using System;
using System.Reflection;

namespace TIME.Core.Metadata
{
	/// <summary>
	/// Property is a state (variable that can influence the output)
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	[Summary("Attributes for members which are state variables")]
	public class StateAttribute : PropertyCategoryAttribute
	{
		public StateAttribute()
            : base("State")
		{
		}

		public static bool IsState(MemberInfo mi)
		{
			return Attribute.IsDefined(mi, typeof(StateAttribute));
		}
    
	}
}
