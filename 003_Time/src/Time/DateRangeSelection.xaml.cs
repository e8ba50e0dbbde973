/*
 * Lets the user pick the start and end of a date filter, either as a named preset or as a date
 * picked directly. Each side pairs a symbol picker with a date picker. A choice in either one is
 * written to the shared CPU.DefaultManager.Default filter and saved, and the other control is then
 * brought into line with it. The wasSymbolPicker and wasDatePicker flags mark changes the code
 * makes itself, so that the event those changes raise does not start a second save or switch the
 * picker to custom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateRangeSelection : ContentPage
    {
        /// <summary>
        /// True from construction until OnAppearing has set the initial picker selections, so that
        /// every handler returns early while those values load.
        /// </summary>
        bool isInit;
        /// <summary>
        /// wasSymbolPicker marks a date change the code is about to make after a symbol was picked.
        /// wasDatePicker marks a symbol switch to custom that a date pick caused.
        /// </summary>
        bool wasDatePicker, wasSymbolPicker;

        /// <summary>
        /// Used by OnAppearing when the stored Filter_Start or Filter_End is null.
        /// </summary>
        string defaultFromSymbol = "year_start", defaultTillSymbol = "today_end";
        string customFromSymbol = "custom_start", customTillSymbol = "custom_end";

        /// <summary>
        /// Maps each shown label to its stored symbol, and the key order fills the picker. The
        /// handlers treat the last picker item as the custom entry, so "custom_start" must stay
        /// last.
        /// </summary>
        Dictionary<string, string> fromNameToSymbol = new Dictionary<string, string>
        {
            { Resx.AppResources.YearStartDateRangeSelection, "year_start" },
            { Resx.AppResources.MonthStartDateRangeSelection, "month_start" },
            { Resx.AppResources.WeekStartDateRangeSelection, "week_start" },
            { Resx.AppResources.PriorYearStartDateRangeSelection, "prior_year_start" },
            { Resx.AppResources.PriorMonthStartDateRangeSelection, "prior_month_start" },
            { Resx.AppResources.PriorWeekStartDateRangeSelection, "prior_week_start" },
            { Resx.AppResources.TodayStartDateRangeSelection, "today_start" },
            { Resx.AppResources.CustomStartDateRangeSelection, "custom_start" },
        };

        Dictionary<string, string> tillNameToSymbol = new Dictionary<string, string>
        {
            { Resx.AppResources.YearEndDateRangeSelection, "year_end" },
            { Resx.AppResources.MonthEndDateRangeSelection, "month_end" },
            { Resx.AppResources.WeekEndDateRangeSelection, "week_end" },
            { Resx.AppResources.PriorYearEndDateRangeSelection, "prior_year_end" },
            { Resx.AppResources.PriorMonthEndDateRangeSelection, "prior_month_end" },
            { Resx.AppResources.PriorWeekEndDateRangeSelection, "prior_week_end" },
            { Resx.AppResources.TodayEndDateRangeSelection, "today_end" },
            { Resx.AppResources.CustomEndDateRangeSelection, "custom_end" },
        };


        public DateRangeSelection(DateTime fromDate, DateTime tillDate)
        {
            InitializeComponent();

            isInit = true;
            fromDatePicker.Date = fromDate;
            tillDatePicker.Date = tillDate;

            // Pickers are filled after isInit is set, so selection events raised while filling are
            // ignored.
            foreach (var key in fromNameToSymbol.Keys) { fromSymbolPicker.Items.Add(key); }
            foreach (var key in tillNameToSymbol.Keys) { tillSymbolPicker.Items.Add(key); }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            var filterFrom = CPU.DefaultManager.Default.Filter_Start;
            var filterTill = CPU.DefaultManager.Default.Filter_End;

            if (filterFrom == null) { filterFrom = defaultFromSymbol; }
            if (filterTill == null) { filterTill = defaultTillSymbol; }

            // Finds the label for the stored symbol. A stored custom date string matches no
            // symbol, so the lookup gives a null label and IndexOf returns -1, which selects the
            // last item (custom). For example, "month_start" gives index 1.
            var fromName = fromNameToSymbol.FirstOrDefault(x => x.Value == filterFrom).Key;
            int fromIndex = fromSymbolPicker.Items.IndexOf(fromName);
            if (fromIndex != -1) { fromSymbolPicker.SelectedIndex = fromIndex; }
            else { fromSymbolPicker.SelectedIndex = fromSymbolPicker.Items.Count - 1; }

            var tillName = tillNameToSymbol.FirstOrDefault(x => x.Value == filterTill).Key;
            int tillIndex = tillSymbolPicker.Items.IndexOf(tillName);
            if (tillIndex != -1) { tillSymbolPicker.SelectedIndex = tillIndex; }
            else { tillSymbolPicker.SelectedIndex = tillSymbolPicker.Items.Count - 1; }

            isInit = false;
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        async void OnFromSymbolSelectedIndexChanged(object sender, EventArgs e)
        {
            if (isInit) { return; }

            // If the change came from a date pick through OnFromDateSelected, both flags are
            // cleared. Otherwise wasSymbolPicker stays set until the matching date event consumes
            // it.
            wasSymbolPicker = true;
            if (wasDatePicker)
            {
                wasDatePicker = false; wasSymbolPicker = false;
            }

            await SaveFrom();
        }
        async Task SaveFrom()
        {
            if (fromSymbolPicker.SelectedIndex >= 0)
            {
                var selectedName = fromSymbolPicker.Items[fromSymbolPicker.SelectedIndex];
                var symbol = fromNameToSymbol[selectedName];

                // A custom choice stores the picked date itself, formatted as text, in place of a
                // symbol name.
                if (symbol == customFromSymbol) { symbol = fromDatePicker.Date.ToString(Constants.DateTimeFormat); }

                CPU.DefaultManager.Default.Filter_Start = symbol;
                await ModelManager<Default>.DefaultManager.SaveTaskAsync(CPU.DefaultManager.Default, false);

                // If the picker already shows the symbol's date, no DateSelected event will fire,
                // so the flag is cleared here. Otherwise, setting the date raises
                // OnFromDateSelected, and that handler consumes the flag.
                var symbolDate = CPU.DefaultManager.FromSymbolToDateTime(symbol).Date;
                if (fromDatePicker.Date == symbolDate) { wasSymbolPicker = false; }
                else { fromDatePicker.Date = symbolDate; }
            }
        }

        async void OnTillSymbolSelectedIndexChanged(object sender, EventArgs e)
        {
            if (isInit) { return; }

            wasSymbolPicker = true;
            if (wasDatePicker)
            {
                wasDatePicker = false; wasSymbolPicker = false;
            }

            await SaveTill();
        }
        async Task SaveTill()
        {
            if (tillSymbolPicker.SelectedIndex >= 0)
            {
                var selectedName = tillSymbolPicker.Items[tillSymbolPicker.SelectedIndex];
                var symbol = tillNameToSymbol[selectedName];

                if (symbol == customTillSymbol) { symbol = tillDatePicker.Date.ToString(Constants.DateTimeFormat); }

                CPU.DefaultManager.Default.Filter_End = symbol;
                await ModelManager<Default>.DefaultManager.SaveTaskAsync(CPU.DefaultManager.Default, false);

                var symbolDate = CPU.DefaultManager.TillSymbolToDateTime(symbol).Date;
                if (tillDatePicker.Date == symbolDate) { wasSymbolPicker = false; }
                else { tillDatePicker.Date = symbolDate; }
            }
        }


        async void OnFromDateSelected(object sender, DateChangedEventArgs e)
        {
            if (isInit) { return; }

            // The warning shows only when the start is after the end. Either date handler
            // recomputes it for the pair.
            warning.IsVisible = false;
            if (e.NewDate > tillDatePicker.Date) { warning.IsVisible = true; }


            // This date change was made by SaveFrom after a symbol pick, so it is not saved again
            // and the picker stays on the chosen preset.
            if (wasSymbolPicker) { wasSymbolPicker = false; return; }

            // When custom is already selected, the new date is saved directly. Otherwise,
            // selecting custom raises OnFromSymbolSelectedIndexChanged, and that handler saves the
            // date.
            if (fromSymbolPicker.SelectedIndex == (fromSymbolPicker.Items.Count - 1))
            {
                await SaveFrom();
            }
            else
            {
                wasDatePicker = true;
                fromSymbolPicker.SelectedIndex = (fromSymbolPicker.Items.Count - 1);
            }
        }

        async void OnTillDateSelected(object sender, DateChangedEventArgs e)
        {
            if (isInit) { return; }

            warning.IsVisible = false;
            if (e.NewDate < fromDatePicker.Date) { warning.IsVisible = true; }


            // Mirrors OnFromDateSelected. A date change made by SaveTill is skipped, and a user
            // pick either saves directly or switches to the custom entry.
            if (wasSymbolPicker) { wasSymbolPicker = false; return; }

            if (tillSymbolPicker.SelectedIndex == (tillSymbolPicker.Items.Count - 1))
            {
                await SaveTill();
            }
            else
            {
                wasDatePicker = true;
                tillSymbolPicker.SelectedIndex = (tillSymbolPicker.Items.Count - 1);
            }
        }
    }
}
