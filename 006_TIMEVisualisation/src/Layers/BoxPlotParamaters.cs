namespace TIME.Visualisation.Layers
{
  /// <summary>
  /// A structure used to hold the parameters used to make a box and whisker plot.
  /// </summary>
  public struct BoxPlotParamaters
  {
    public double max;       // Consider this whisker end point
    public double median;
    public double min;       // The other whisker end point
    public double seventyFifth;      // The 75th percentile is the upper bound of the box
    public double twentyFifth;       // The 25th percentile is the lower bound of the box
	};
}
