/*
 * Lets the user sketch a line or polygon on a view control by clicking vertices, keeping each
 * vertex both as a world coordinate and as a client pixel in two parallel lists. Rubber-band lines
 * are drawn with ControlPaint.DrawReversibleLine, which inverts pixels, so a line is removed only
 * by drawing the same line again; ViewStart and oldPoint therefore track exactly which lines are
 * on screen. Finishing hands the world points to Drawn listeners and then empties both lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TIME.DataTypes;
using System.ComponentModel;
using TIME.Winforms.Properties;

namespace TIME.Winforms
{
	/// <summary>
	/// Allows flexible use of drawing shapes
	/// </summary>
	[ToolboxBitmap(typeof(ViewControlDrawTool), "Resources.ViewControlHintTool.bmp")]
	[ToolboxItem(true)]
	public class ViewControlDrawTool : ViewControlTool
	{
		public ViewControlDrawTool()
		{
			menuName = "Draw";
			activeButton = MouseButtons.Left;
		}

		private event ViewControlDrawHandler _drawn;
		protected Cursor _oldCursor;
		/// <summary>
		/// World coordinates of the vertices, index-aligned with _drawscreenpoints.
		/// </summary>
		readonly List<Coordinate> _drawpoints = new List<Coordinate>();
		/// <summary>
		/// Client-pixel positions of the same vertices; all on-screen line erasing works from this
		/// list.
		/// </summary>
		readonly List<Point> _drawscreenpoints = new List<Point>();
		private DrawType _drawingtype = DrawType.Polygon;
	    /// <summary>
	    /// Client position of the last vertex, where the rubber line to the cursor starts.
	    /// </summary>
	    private Point ViewStart;
	    /// <summary>
	    /// Cursor position at which the current rubber lines were drawn; X of -1 means none are on
	    /// screen.
	    /// </summary>
	    protected Point oldPoint;

		public DrawType DrawingType
		{
			get { return _drawingtype; }
			set { _drawingtype = value; }
		}

		public event ViewControlDrawHandler Drawn
		{
			add { _drawn += value; }
			remove { _drawn -= value; }
		}

		protected override void hookup()
		{
			// Saved so detach can put the previous cursor back.
			_oldCursor = control.Cursor;
			control.Cursor = Cursors.Cross;
			control.MouseDown += mouseDown;
			control.MouseMove += mouseMove;
			control.DoubleClick += doubleClick;
			control.KeyPress += keyPress;
		}

		protected override Image DefaultImage()
		{
			return Resources.BasicTheme;
		}

		public override void detach()
		{
			control.Cursor = _oldCursor;
			control.MouseDown -= mouseDown;
			control.MouseMove -= mouseMove;
			control.DoubleClick -= doubleClick;
			control.KeyPress -= keyPress;
		}

		protected virtual void mouseDown(object sender, MouseEventArgs e)
		{
			Coordinate point = control.worldCoordinate(e.X, e.Y);

			// Skips a click whose world point equals the last vertex, so repeated clicks on one
			// spot add no duplicate vertex.
			if (_drawpoints.Count == 0 || !_drawpoints[_drawpoints.Count - 1].Equals(point))
			{
				//draw borderline between polygon and line for better understanding.
				if (DrawingType == DrawType.Polygon && _drawscreenpoints.Count > 1)
				{
					// Redraws the first-vertex-to-cursor line from mouseMove, inverting it away
					// when the click lands where the cursor last was.
					ControlPaint.DrawReversibleLine(control.PointToScreen(_drawscreenpoints[0]),
													control.PointToScreen(new Point(e.X, e.Y)), Color.White);
				}

				//Set ViewStart to Start again..
				ViewStart = new Point(e.X, e.Y);
				// The segment from the previous vertex to this click stays as a committed edge, so
				// the next mouseMove must not erase it.
				oldPoint.X = -1;

				_drawpoints.Add(point);
				_drawscreenpoints.Add(ViewStart);
				// Line mode finishes as soon as the second point is placed.
				if (DrawingType == DrawType.Line & _drawpoints.Count == 2)
				{
					doubleClick(this, e);
				}
			}
		}

		protected virtual void mouseMove(object sender, MouseEventArgs e)
		{
			//Draw new counter line for drawing in a drawn polygon.
			if (_drawscreenpoints.Count > 0)
			{
				//erase oldPoint if it is set.
				if (oldPoint.X != -1)
				{
					// Drawing the previous rubber line again removes it.
					ControlPaint.DrawReversibleLine(control.PointToScreen(ViewStart),
													control.PointToScreen(oldPoint), Color.White);
				}

				//Draw line between last point and cursor.
				ControlPaint.DrawReversibleLine(control.PointToScreen(ViewStart),
												control.PointToScreen(new Point(e.X, e.Y)), Color.White);
			}

			//draw borderline between polygon and line for better understanding.
			if (DrawingType == DrawType.Polygon && _drawscreenpoints.Count > 1)
			{
				//erase oldPoint if it is set this time right we need 2 lines to draw this option.
				if (oldPoint.X != -1)
				{
					// The closing line exists only for polygons with at least two vertices,
					// matching the check in mouseDown.
					ControlPaint.DrawReversibleLine(control.PointToScreen(_drawscreenpoints[0]),
													 control.PointToScreen(oldPoint), Color.White);

				}
				//Draw line between first and cursor.
				ControlPaint.DrawReversibleLine(control.PointToScreen(_drawscreenpoints[0]),
													 control.PointToScreen(new Point(e.X, e.Y)), Color.White);
			}

			oldPoint = new Point(e.X, e.Y);


		}

		protected virtual void doubleClick(object sender, EventArgs e)
		{
			if (DrawingType == DrawType.Polygon && _drawpoints.Count > 2)
			{
				// Closes the ring in world coordinates only, e.g. A,B,C becomes A,B,C,A; the
				// screen list is unchanged, so EraseLines still sees three vertices.
				_drawpoints.Add(_drawpoints[0]);
			}

			var ep = new ViewControlDrawEventArgs(new List<Coordinate>(_drawpoints), DrawingType);
			// Must run before ErasePoints, since it needs the screen points to know which lines to
			// invert.
			EraseLines();

			if (_drawn != null)
			{
				_drawn(this, ep);
			}

			// Listeners run first, so the list is still filled during the callback.
			ErasePoints();
		}

		protected virtual void keyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == ((char)27) /* escape */)
			{
				Clear();
			}

			// Character 8 is backspace.
			if (e.KeyChar == ((char)8))
			{
				Undo();
			}
		}

		/// <summary>
		/// Drops the last vertex, steps ViewStart back to the previous one, moves the rubber line
		/// there and redraws the removed edge to erase it.
		/// </summary>
		public void Undo()
		{
			//remove point, and draw it..
			if (_drawscreenpoints.Count > 0)
			{
				//erase the current line
				if (oldPoint.X != -1)
				{
					ControlPaint.DrawReversibleLine(control.PointToScreen(ViewStart),
													 control.PointToScreen(oldPoint), Color.White);
				}

				//Erase last point of the the lists
				_drawscreenpoints.RemoveAt(_drawscreenpoints.Count - 1);
				_drawpoints.RemoveAt(_drawpoints.Count - 1);

				Point oldViewStart = new Point();

				//replace start and end.
				if (_drawscreenpoints.Count > 0)
				{
					// Holds the removed vertex so its committed edge can be erased; when no vertex
					// remains it is never used.
					oldViewStart = ViewStart;
					ViewStart = _drawscreenpoints[_drawscreenpoints.Count - 1];
				}

				//draw new lines (if count > 0)
				if (_drawscreenpoints.Count > 0 && oldPoint.X != -1 &&
					(!(_drawscreenpoints.Count == 1 & _drawingtype == DrawType.Polygon)))
				{
					// Skipped for a polygon left with a single vertex.
					ControlPaint.DrawReversibleLine(control.PointToScreen(ViewStart), control.PointToScreen(oldPoint), Color.White);
				}

				if (_drawscreenpoints.Count > 0)
				{
					ControlPaint.DrawReversibleLine(control.PointToScreen(_drawscreenpoints[_drawscreenpoints.Count - 1]),
													 control.PointToScreen(oldViewStart), Color.White);
				}
			}
		}

		public void Clear()
		{
			
			EraseLines();
			ErasePoints();
		}

		private void EraseLines()
		{
			if(_drawscreenpoints.Count==0)
			{
				return;
			}

			// Sentinel meaning no previous point yet; for P0,P1,P2 the loop erases P0-P1 then
			// P1-P2.
			Point old = new Point(-9999, -9999);
			
			foreach (Point point in _drawscreenpoints)
			{
				if (old.X!=-9999)
				{
					ControlPaint.DrawReversibleLine(control.PointToScreen(old), control.PointToScreen(point), Color.White);
				}
				old = point;
			}

			// Rubber lines exist only while oldPoint is set.
			if(oldPoint.X!=-1)
			{
				//cursor to last point
				ControlPaint.DrawReversibleLine(control.PointToScreen(oldPoint), control.PointToScreen(_drawscreenpoints[_drawscreenpoints.Count-1]), Color.White);
				
				//last to first if polygon
				if(_drawingtype== DrawType.Polygon && _drawscreenpoints.Count > 1)
				{
					ControlPaint.DrawReversibleLine(control.PointToScreen(oldPoint), control.PointToScreen(_drawscreenpoints[0]), Color.White);
				}
			}
		}

		private void ErasePoints()
		{
			// Marks no rubber line on screen, so later moves draw without erasing first.
			oldPoint.X = -1;
			_drawscreenpoints.Clear();
			_drawpoints.Clear();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);

		}

		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}

}
