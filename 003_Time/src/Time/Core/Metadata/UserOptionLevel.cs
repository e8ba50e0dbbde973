namespace TIME.Core.Metadata
{
	/// <summary>
	/// Where a UserOptionAttribute option is shown: to all users, or only within a user application.
	/// </summary>
	public enum UserOptionLevel
	{
		All,
		UserApplication
	}
}
