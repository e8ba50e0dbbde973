/*
 * Callback signature receiving a sender and pie-chart item text arguments.
 */
namespace TIME.Visualisation.Layers
{
	public delegate void PieChartTextHandler( object sender, PieChartItemTextArgs args );
}
