/*
 * Keeps app-wide state on one static instance, DefaultManager: the Default settings record, users,
 * the service client and flags. Default stays null until LoadDefault fetches the single record
 * through ModelManager or creates and saves one. The two symbol methods turn the filter symbols
 * stored in Default into day bounds, sharing WeekStart. ExtensionPurchased checks store purchases
 * and shows an alert when the check fails.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Xamarin.Forms;

namespace Time
{
    /// <summary>The app's state shared by all pages: defaults, the logged-in and the puppet user, the sync client.</summary>
    public class CPU
    {
        public static CPU DefaultManager { get; } = new CPU();

        public Default Default { get; set; }
        public User User { get; set; }
        public User PuppetUser { get; set; }
        public MobileServiceUser ServiceUser { get; set; }
        public MobileServiceClient MobileServiceClient { get; set; }
        public bool GoOnWithSync { get; set; }
        public bool TimerActive { get; set; }
        public string SignatureJsCode { get; set; }

        /// <summary>Asks the store whether the extension (or "all") was bought; says so when not.</summary>
        public async Task<bool> ExtensionPurchased(string extension)
        {
            var billing = CrossInAppBilling.Current;
            bool purchased = false;
            try
            {
                // Purchases are queried only after ConnectAsync reports success; a false connect
                // or any exception leaves purchased false, which leads to the alert and a false
                // result.
                if (await billing.ConnectAsync())
                {
                    var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                    // Matches the extension's own product id or the "all" one, so an "all"
                    // purchase satisfies every extension asked for.
                    purchased = purchases.Any(p => p.ProductId == "com.prilalor.time.iap." + extension || p.ProductId == "com.prilalor.time.iap.all");
                }
            }
            catch (Exception) { }
            finally
            {
                await billing.DisconnectAsync();
            }

            if (!purchased)
                await Application.Current.MainPage.DisplayAlert(Resx.AppResources.Warning, Resx.AppResources.ExtensionRequired, Resx.AppResources.OK);
            return purchased;
        }

        /// <summary>Loads the one Default record, creating it with the initial values on first use.</summary>
        public async Task LoadDefault()
        {
            var defaults = await ModelManager<Default>.DefaultManager.GetItemsAsync(false);
            Default = defaults?.FirstOrDefault();
            if (Default == null)
            {
                // The filter symbols match cases of the two symbol methods below, so a new record
                // filters from 1 January of this year through the end of today.
                Default = new Default
                {
                    Start_Times = "08:00#08:30#09:00#09:30#10:00#10:30",
                    End_Times = "16:00#16:30#17:00#17:30#18:00#18:30",
                    Pauses = "00:00#00:15#00:30#00:45#01:00#01:30",
                    Minute_Interval = 1,
                    Pause = TimeSpan.FromMinutes(30),
                    Filter_Start = "year_start",
                    Filter_End = "today_end",
                };
                await ModelManager<Default>.DefaultManager.SaveTaskAsync(Default, false);
            }
        }

        public void NullUsers()
        {
            User = null;
            PuppetUser = null;
        }

        public string TimeSpanAsHHMMString(TimeSpan span)
        {
            // The sign is taken first because Duration drops it, which keeps a minus off the
            // minutes: minus 90 minutes gives "-01:30". Hours come from TotalHours and are not
            // wrapped at 24, so 26 h 5 min gives "26:05"; seconds are dropped.
            string sign = span < TimeSpan.Zero ? "-" : "";
            span = span.Duration();
            return sign + ((int)span.TotalHours).ToString("00") + ":" + span.Minutes.ToString("00");
        }

        /// <summary>
        /// Returns the midnight that opens the named period, with weeks starting on Monday; any
        /// other string must be a yyyy-MM-dd date or ParseExact throws.
        /// </summary>
        public DateTime FromSymbolToDateTime(string symbol)
        {
            DateTime today = DateTime.Today;
            switch (symbol)
            {
                case "year_start": return new DateTime(today.Year, 1, 1);
                case "month_start": return new DateTime(today.Year, today.Month, 1);
                case "week_start": return WeekStart(today);
                case "prior_year_start": return new DateTime(today.Year - 1, 1, 1);
                case "prior_month_start": return new DateTime(today.Year, today.Month, 1).AddMonths(-1);
                case "prior_week_start": return WeekStart(today).AddDays(-7);
                case "today_start": return today;
            }
            return DateTime.ParseExact(symbol, Constants.DateTimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each case finds the midnight just after the period and the return steps back one tick,
        /// so "today_end" gives today at 23:59:59.9999999; a typed date gets a day added first, so
        /// it ends at that date's last tick.
        /// </summary>
        public DateTime TillSymbolToDateTime(string symbol)
        {
            DateTime today = DateTime.Today;
            DateTime start;
            switch (symbol)
            {
                case "year_end": start = new DateTime(today.Year + 1, 1, 1); break;
                case "month_end": start = new DateTime(today.Year, today.Month, 1).AddMonths(1); break;
                case "week_end": start = WeekStart(today).AddDays(7); break;
                case "prior_year_end": start = new DateTime(today.Year, 1, 1); break;
                case "prior_month_end": start = new DateTime(today.Year, today.Month, 1); break;
                case "prior_week_end": start = WeekStart(today); break;
                case "today_end": start = today.AddDays(1); break;
                default: start = DateTime.ParseExact(symbol, Constants.DateTimeFormat, CultureInfo.InvariantCulture).AddDays(1); break;
            }
            return start.AddTicks(-1);
        }

        static DateTime WeekStart(DateTime day)
        {
            // DayOfWeek numbers Sunday 0 to Saturday 6; adding 6 mod 7 renumbers Monday 0 to
            // Sunday 6, the days to step back, e.g. Wednesday (3) goes back 2 and Sunday (0) back
            // 6.
            return day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
        }

        public string InstallOrigin()
        {
            return Device.RuntimePlatform;
        }

        /// <summary>Defines the PDF fonts fontRegular and fontBold from the chosen font.</summary>
        public string JsCodeFont()
        {
            string font = Default?.Font ?? "Courier";
            return "var fontRegular = \"" + font + "\"; var fontBold = \"" + font + "-Bold\";";
        }

        public string JsCodeOffset()
        {
            // colHeight and ascenderHeight must be defined by the script this fragment joins;
            // yOffset is half the spare height, e.g. 20 and 12 give 4.
            return "var yOffset = (colHeight - ascenderHeight) * 0.5;";
        }
    }
}

namespace CPU
{
    /// <summary>The shared defaults as DefaultValuesTimes reads them (same state as Time.CPU.DefaultManager).</summary>
    public static class DefaultManager
    {
        public static Time.Default Default => Time.CPU.DefaultManager.Default;
    }
}

namespace CPU_SDK.Util { }
namespace Time.Model { }
