/*
 * Wraps a reflected member for display in a list or combo box. ToString shows the first
 * AkaAttribute name when one is defined, otherwise the member's own name.
 */
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

using TIME.Core;
using TIME.Core.Exceptions;
using TIME.Tools;
using TIME.Core.Metadata;


namespace TIME.Winforms
{
	class MemberInfoItem
	{
		protected MemberInfo _member;

		public MemberInfoItem( MemberInfo m )
		{
			_member = m;
		}	

		public MemberInfo member 
		{
			get
			{
				return _member;
			}
		}

		public override string ToString()
		{
			// The true argument also counts attributes inherited from base declarations.
			if (_member.IsDefined(typeof(AkaAttribute), true))
			{
				AkaAttribute[] a = (AkaAttribute[])_member.GetCustomAttributes(typeof(AkaAttribute), true);

				return a[0].Name;
			}
			else
			{
				return _member.Name;
			}
		}
	}



}
