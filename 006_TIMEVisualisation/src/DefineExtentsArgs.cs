/*
 * Declares callback signatures for extent-definition notifications and for layer changes.
 */
using System;

namespace TIME.Visualisation
{
	public delegate void DefaultExtentsHandler( Object sender, DefineExtentsArgs args );

	public delegate void LayerChanged( Layer layer );
}
