/*
 * Declares a status bar height query and an app-rating action.
 */
namespace Time
{
	public interface IHeight
	{
		double StatusBarHeight();

		void RateThisApp ();
	}
}
