namespace TIME.Core.Metadata
{
	/// <summary>
	/// The development status of a module, given by a StatusAttribute.
	/// </summary>
	public enum StatusEnum
	{
		tobeimplemented,
		Alpha,
		Beta
	}
}
