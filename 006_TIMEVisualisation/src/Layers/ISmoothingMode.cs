/*
 * Lets an implementer expose a readable and settable GDI+ smoothing mode.
 */
using System.Drawing.Drawing2D;

namespace TIME.Visualisation.Layers
{
	public interface ISmoothingMode
	{
		SmoothingMode  smoothingMode { get; set; }
	}
}
