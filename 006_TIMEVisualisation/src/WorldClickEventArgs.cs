/*
 * Event data holding an x and a y value, fixed by the constructor and exposed only through
 * read-only properties.
 */
using System;

namespace TIME.Visualisation
{
	/// <summary>
	/// Summary description for WorldClickEventArgs.
	/// </summary>
	public class WorldClickEventArgs : EventArgs
	{
	    protected double _x;
	    protected double _y;
	    
	    public WorldClickEventArgs( double x, double y )
	    {
	      _x = x;
	      _y = y;
	    }
	    
	    public double X
	    {
	      get { return _x; }
	    }
	    
	    public double Y
	    {
	      get { return _y; }
	    }
	}
}
