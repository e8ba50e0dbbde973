namespace TIME.Core.Metadata
{
	/// <summary>
	/// The core kinds of object a TypeContainingAttribute can name: Data, IGeometry or Model.
	/// </summary>
	public enum CoreType
	{
		Data,
		Geometry,
		Model
	}
}
