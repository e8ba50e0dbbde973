/*
 * Event arguments pairing a coordinate list with a drawing type, both stored by the constructor as
 * public fields.
 */
using System;
using System.Collections.Generic;

namespace TIME.Winforms
{
  public class ViewControlDrawEventArgs : EventArgs
  {
    public List<TIME.DataTypes.Coordinate> Coords;
    public DrawType DrawingType;

    public ViewControlDrawEventArgs( List<TIME.DataTypes.Coordinate> c, DrawType dt )
    {
      DrawingType = dt;
      Coords = c;
    }
  }
}
