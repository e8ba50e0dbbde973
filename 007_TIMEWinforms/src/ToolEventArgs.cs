/*
 * Event data carrying a single ViewControlTool, fixed in the constructor and exposed through a
 * read-only property.
 */
using System;
using System.Windows.Forms;

namespace TIME.Winforms
{
	public class ToolEventArgs : System.EventArgs
	{
		public ToolEventArgs(ViewControlTool tool)
		{
			viewControlTool = tool;
		}

		public ViewControlTool ViewControlTool
		{
			get
			{
				return viewControlTool;
			}
		}
		private readonly ViewControlTool viewControlTool;
	}
}
