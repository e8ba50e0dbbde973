using System;
using TIME.Core.Metadata;

namespace TIME.Tests
{
	/// <summary>
	/// Unit tests for core TIME principles; such as TIME not referencing the GUI.
	/// </summary>
	[NUnit.Framework.TestFixture]
	[Author("Jordan Sample")]
	public class ReferenceTests
	{
		/// <summary>
		/// Test that TIME never references System.Windows.Forms.
		/// </summary>
		[NUnit.Framework.Test]
		public void ReferenceWinformsTest()
		{
			System.Reflection.Assembly timeAssembly= System.Reflection.Assembly.GetAssembly(GetType());
			foreach(System.Reflection.AssemblyName asmbl in timeAssembly.GetReferencedAssemblies())
			{
				if (asmbl.FullName.Contains("Forms"))
				{
					NUnit.Framework.Assert.IsTrue(false, "TIME should NEVER reference System.Windows.Forms!");
				}
			}
		}

		/// <summary>
		/// Test that TIME never references Windows Forms.
		/// </summary>		
		[NUnit.Framework.Test]
		public void ReferenceWinformsTestAgain()
		{
			System.Reflection.Assembly timeAssembly= System.Reflection.Assembly.GetAssembly(GetType());
			foreach(System.Reflection.AssemblyName asmbl in timeAssembly.GetReferencedAssemblies())
			{
				if (asmbl.FullName.Contains("Forms"))
				{
					NUnit.Framework.Assert.IsTrue(false, "TIME should NEVER reference System.Windows.Forms!");
				}
			}
		}
	}
}
