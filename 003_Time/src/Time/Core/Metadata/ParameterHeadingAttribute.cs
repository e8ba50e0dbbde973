using System;

namespace TIME.Core.Metadata
{
	/// <summary>
	/// The heading used for the parameter groupbox
	/// </summary>
	public class ParameterHeadingAttribute:Attribute
	{
		string name;
		/// <summary>
		/// Title用来自动生成分组框的标题
		/// </summary>
		
		public ParameterHeadingAttribute(string title)
		{
			name = title;
		}
		public string HeadingText
		{
			get{return name;}
		}

	}
}
