/*
 * Defines a handler type and an argument type carrying no data, for extent-change notifications.
 */
using System;

namespace TIME.Winforms
{
	public delegate void ExtentChangedEventHandler(object sender, ExtentChangedEventArgs ea);
	
	
	
	public class ExtentChangedEventArgs: System.EventArgs
	{
		public ExtentChangedEventArgs()
		{
		}
	}
}
