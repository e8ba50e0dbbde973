namespace TIME.Visualisation.Decorators
{
	/// <summary>
	/// Summary description for Position.
	/// </summary>
	public enum Position {Top, Left, Bottom, Right, BottomCenter = Bottom, LeftCenter = Left};
}
