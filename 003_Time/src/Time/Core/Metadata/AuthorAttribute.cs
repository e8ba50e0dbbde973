/*
 * Records one author's name on a class or interface. AllowMultiple is true, so several authors can
 * be stacked, and ToString appends the name to the base text.
 */
using System;
namespace TIME.Core.Metadata
{
	[AttributeUsage(AttributeTargets.Class |
	AttributeTargets.Interface, AllowMultiple = true), Summary("One of the authors of this class")]
	public sealed class AuthorAttribute : Attribute
	{
		private readonly string name;
		public AuthorAttribute(string name)
		{
			this.name = name;
		}
		
		public string Name {
			get { return name; }
		}
		
		public override string ToString ()
		{
			return base.ToString () + "(name: " + name + ")";
		}
	}
}
