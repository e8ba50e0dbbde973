namespace TIME.Core.Units
{
	/// <summary>
	/// How a CompoundUnit combines two units.
	/// </summary>
	public enum UnitOperator
	{
		Multiply,
		Divide
	}
}
