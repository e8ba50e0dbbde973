/*
 * Declares reading the current CultureInfo and a parameterless locale setter.
 */
using System.Globalization;

namespace Time
{
	public interface ILocalize
	{
		CultureInfo GetCurrentCultureInfo();

		void SetLocale();
	}
}
