/*
 * Fixed values shared by the app: version, date and group-name formats, currency, password mask
 * and the service address.
 */
using System;

namespace Time
{
    public static class Constants
    {
        public const string AppVersion = "5.4.9";
        /// <summary>
        /// The invariant-culture format in which FromSymbolToDateTime and TillSymbolToDateTime
        /// parse explicit dates.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd";
        public const string DefaultCurrency = "EUR";
        public const string MonthGroupNameFormat = "MMMM yyyy";
        public const string YearGroupNameFormat = "yyyy";
        public const string PasswordPlaceholder = "********";

        /// <summary>The sign-in and sync service: the setting TIME_SERVICE_URL, else this machine.</summary>
        public static string ApplicationURL()
        {
            return Environment.GetEnvironmentVariable("TIME_SERVICE_URL") ?? "http://localhost";
        }
    }
}
