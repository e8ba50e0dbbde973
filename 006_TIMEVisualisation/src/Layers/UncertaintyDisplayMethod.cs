namespace TIME.Visualisation.Layers
{
	/// <summary>
	/// A list of display methods for display uncertainty.
	/// </summary>
	public enum UncertaintyDisplayMethod {FuzzyBox, ConfidenceInterval, Line = ConfidenceInterval};
}
