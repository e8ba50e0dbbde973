/*
 * Lists the current user's time records within a date range, either as single entries or grouped
 * by day, month or year, and opens editing, PDF or range-selection pages from that list. The range
 * starts as the current year up to today. Each time the page appears, the range is replaced from
 * the stored default filter, and it is reset to today if the start falls after the end.
 * RefreshItems queries the local table for the range and user, attaches each record's project and
 * task, and picks the template and source from selectedView, which the tab handlers change.
 * Pull-to-refresh, delete and tab changes all go back through RefreshItems, and with 15 or more
 * records an occasional rating prompt runs.
 */
using CPU_SDK.Util;
using Microsoft.WindowsAzure.MobileServices.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Time
{
    public partial class AllTimeRecords : ContentPage
    {
        /// <summary>
        /// Used for the range query in RefreshItems, for deletes and for the pull in OnRefreshing.
        /// </summary>
        private ModelManager<TimeRecord> manager;
        /// <summary>
        /// Holds one of "single", "day", "month" or "year", compared as literals; any other value
        /// matches no branch in RefreshItems and leaves the list unchanged.
        /// </summary>
        private string selectedView;

        /// <summary>
        /// Inclusive bounds on Start_Time, also passed to the grouping and to the range-selection
        /// page.
        /// </summary>
        public DateTime startDate;
        public DateTime endDate;
        /// <summary>
        /// Stays null until RefreshItems first completes; OnAppearing reads Count only after
        /// awaiting it.
        /// </summary>
        public List<TimeRecord> timeRecords;

        public AllTimeRecords()
        {
            InitializeComponent();
            this.manager = ModelManager<TimeRecord>.DefaultManager;
            NavigationPage.SetBackButtonTitle(this, "");
            // Not awaited, so the constructor goes on before the work time model is assigned to
            // the user.
            FetchWorkTimeModel();
            selectedView = "single";
            // Gives the label a range before OnAppearing replaces it with the stored filter.
            InitialFromTillFilter();
        }

        private async void FetchWorkTimeModel()
        {
            WorkTimeModel wtm = await ModelManager<WorkTimeModel>.DefaultManager.GetItemAsync(CPU.DefaultManager.PuppetUser.Work_Time_Model_Id);
            CPU.DefaultManager.PuppetUser.WorkTimeModel = wtm;
        }

        private void InitialFromTillFilter()
        {
            DateTime now = DateTime.Now;
            startDate = new DateTime(now.Year, 1, 1, 0, 0, 0);
            // The end is the last millisecond of today, so records started at any time today pass
            // the inclusive filter.
            endDate = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999);
            RefreshFromTillFilter();
        }

        private void RefreshFromTillFilter()
        {
            // Both dates use the culture's short date pattern around the localized "till" text.
            dateSelection.Text = startDate.ToString("d") + " " + Resx.AppResources.TillAllTimeRecords + " " + endDate.ToString("d");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The order matters: the filter must be set before the query, and the label shows the
            // range that was actually queried.
            await SetFromTillFilterValues();
            await RefreshItems(false);
            RefreshFromTillFilter();

            // The count is for the current range only, so narrowing the filter can skip the
            // prompt.
            if (timeRecords.Count >= 15)
            {
                DependencyService.Get<IHeight>().RateThisApp();

                // Any failure in the prompt is swallowed so it cannot break the page's appearance.
                try
                {
                    await AskForAppRating();
                }
                catch (Exception) { }
            }
        }

        private async Task SetFromTillFilterValues()
        {
            // Default must be loaded before its filter symbols are read.
            await CPU.DefaultManager.LoadDefault();

            string start = CPU.DefaultManager.Default.Filter_Start;
            string end = CPU.DefaultManager.Default.Filter_End;

            // The stored values are symbols that CPU turns into concrete start and end times.
            startDate = CPU.DefaultManager.FromSymbolToDateTime(start);
            endDate = CPU.DefaultManager.TillSymbolToDateTime(end);

            // An inverted range would match nothing, so both ends fall back to today and are saved
            // for the next load.
            if (startDate > endDate)
            {
                DateTime now = DateTime.Now;
                DateTime from = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0, DateTimeKind.Local);
                DateTime till = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999, DateTimeKind.Local);

                CPU.DefaultManager.Default.Filter_Start = from.ToString(Constants.DateTimeFormat);
                CPU.DefaultManager.Default.Filter_End = till.ToString(Constants.DateTimeFormat);
                await ModelManager<Default>.DefaultManager.SaveTaskAsync(CPU.DefaultManager.Default, false);

                startDate = from;
                endDate = till;
            }
        }

        private async Task AskForAppRating()
        {
            // On iOS this prompt is skipped entirely.
            if (Device.RuntimePlatform == Device.iOS)
            {
                return;
            }

            string key = "nextTimeAskingForAppRating";
            DateTime now = DateTime.UtcNow;
            // The round-trip format keeps the UTC kind, and parsing with RoundtripKind restores
            // it, so the comparison with UtcNow is like for like.
            string format = "o";
            // With no stored key this stays at now, so the first eligible visit asks at once.
            DateTime nextTimeAskingForAppRating = now;

            if (Application.Current.Properties.ContainsKey(key))
            {
                nextTimeAskingForAppRating = DateTime.Parse(Application.Current.Properties[key] as string, null, System.Globalization.DateTimeStyles.RoundtripKind);

                // A stored time still in the future means the user was asked recently, so nothing
                // is shown.
                if (now < nextTimeAskingForAppRating)
                {
                    return;
                }
            }

            bool answer = await DisplayAlert(Resx.AppResources.HeadingAppRating, Resx.AppResources.TextAppRating, Resx.AppResources.YesAppRating, Resx.AppResources.NoAppRating);

            if (answer)
            {
                // Agreeing pushes the next ask a century ahead, so in practice it never comes
                // again.
                nextTimeAskingForAppRating = now.AddYears(100);
                Application.Current.Properties[key] = nextTimeAskingForAppRating.ToString(format);
                await Application.Current.SavePropertiesAsync();

                Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.prilalor.time"));
            }
            else
            {
                // Declining postpones the question by 180 days.
                nextTimeAskingForAppRating = now.AddDays(180);
                Application.Current.Properties[key] = nextTimeAskingForAppRating.ToString(format);
                await Application.Current.SavePropertiesAsync();
            }
        }

        #region Data Methods
        public async Task RefreshItems(bool syncItems)
        {
            // Both bounds are inclusive, only the current user's records match, and the newest
            // start comes first.
            this.timeRecords = await this.manager.itemTable.Where(item => item.Start_Time >= this.startDate && item.Start_Time <= this.endDate && item.User_Id == CPU.DefaultManager.PuppetUser.Id).OrderByDescending(x => x.Start_Time).ToListAsync();

            // Each non-null id costs one awaited lookup, done one after another.
            foreach (var timeRecord in timeRecords)
            {
                if (timeRecord.Project_Id != null)
                {
                    timeRecord.Project = await ModelManager<Project>.DefaultManager.GetItemAsync(timeRecord.Project_Id);
                }
                if (timeRecord.Task_Id != null)
                {
                    timeRecord.Quest = await ModelManager<Quest>.DefaultManager.GetItemAsync(timeRecord.Task_Id);
                }
            }

            #region single
            // The four view checks are separate ifs; selectedView holds one value, so at most one
            // runs.
            if (this.selectedView == "single")
            {
                this.listView.ItemTemplate = singleTemplate;

                // With no records, an empty list is bound instead of calling GetListSingle.
                if (timeRecords.Count > 0)
                {
                    this.listView.ItemsSource = GroupedTimeRecordModel.GetListSingle(timeRecords);
                }
                else
                {
                    this.listView.ItemsSource = new List<GroupedTimeRecordModel>();
                }
            }
            #endregion

            #region day template
            if (this.selectedView == "day")
            {
                this.listView.ItemTemplate = dayTemplate;
                // The day, month and year groupings get the range and the view name, so GetList
                // builds the groups for that level.
                this.listView.ItemsSource = GroupedTimeRecordModel.GetList(timeRecords, this.startDate, this.endDate, this.selectedView);
            }
            #endregion

            #region month template
            if (this.selectedView == "month")
            {
                this.listView.ItemTemplate = monthTemplate;
                this.listView.ItemsSource = GroupedTimeRecordModel.GetList(timeRecords, this.startDate, this.endDate, this.selectedView);
            }
            #endregion

            #region year template
            if (this.selectedView == "year")
            {
                this.listView.ItemTemplate = yearTemplate;
                this.listView.ItemsSource = GroupedTimeRecordModel.GetList(timeRecords, this.startDate, this.endDate, this.selectedView);
            }
            #endregion
        }
        #endregion

        #region Event Handlers
        public async void OnRefreshing(object sender, EventArgs e)
        {
            var list = (ListView)sender;
            Exception error = null;
            try
            {
                // Pulls from the manager first, then queries the local table again.
                await this.manager.GetItemsAsync(true);
                await RefreshItems(false);
            }
            catch (Exception ex)
            {
                // The error is kept so that EndRefresh runs in finally and stops the spinner
                // before the alert is shown.
                error = ex;
            }
            finally
            {
                list.EndRefresh();
            }

            if (error != null)
            {
                await DisplayAlert("Refresh Error", "Couldn't refresh data (" + error.Message + ")", "OK");
            }
        }

        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = (TimeRecordModel)e.SelectedItem;

            if (item == null)
            {
                return;
            }

            // Clearing the selection raises this handler again with null, which the check above
            // ignores.
            listView.SelectedItem = null;

            if (selectedView == "single")
            {
                // In single view each row wraps one record, and that record is opened for editing.
                await Navigation.PushAsync(new AddTimeRecord(item.TimeRecords[0]));
            }

            if (selectedView == "month")
            {
                // Starts as "month"; choosing the complete option switches it to "monthComplete".
                string pdfView = this.selectedView;
                string answer = await this.ShowActionSheet();

                if (answer == Resx.AppResources.CompleteMonthPdfAllTimeRecords)
                {
                    pdfView = "monthComplete";
                }

                if (answer == Resx.AppResources.CancelActionSheetAddUser)
                {
                    return;
                }

                // Rebuilds the day grouping and keeps the group whose header equals the item's
                // date in MonthGroupNameFormat; Find yields null when nothing matches.
                List<GroupedTimeRecordModel> dayGroupedTimeRecordModel = GroupedTimeRecordModel.GetList(this.timeRecords, this.startDate, this.endDate, "day");
                GroupedTimeRecordModel day = dayGroupedTimeRecordModel.Find(x => x.GroupHeader == item.Date.ToString(Constants.MonthGroupNameFormat));

                await Navigation.PushAsync(new PdfViewer(item, new List<GroupedTimeRecordModel>() { day }, pdfView));
            }

            if (selectedView == "year")
            {
                List<GroupedTimeRecordModel> monthGroupedTimeRecordModel = GroupedTimeRecordModel.GetList(this.timeRecords, this.startDate, this.endDate, "month");
                // Collects every month group whose header contains the item's date in
                // YearGroupNameFormat.
                List<GroupedTimeRecordModel> months = monthGroupedTimeRecordModel.FindAll(x => x.GroupHeader.Contains(item.Date.ToString(Constants.YearGroupNameFormat)));

                await Navigation.PushAsync(new PdfViewer(item, months, this.selectedView));
            }
        }

        private async Task<string> ShowActionSheet()
        {
            return await DisplayActionSheet(Resx.AppResources.QuestionActionSheetPdfMonthAllTimeRecords, Resx.AppResources.CancelActionSheetAddUser, null, new string[] { Resx.AppResources.SimpleMonthPdfAllTimeRecords, Resx.AppResources.CompleteMonthPdfAllTimeRecords });
        }

        public async void OnDeleteClicked(object sender, EventArgs e)
        {
            // Deleting works only in single view, where a row maps to exactly one record.
            if (this.selectedView != "single")
            {
                return;
            }

            var menuItem = (MenuItem)sender;
            var item = (TimeRecordModel)menuItem.CommandParameter;
            await DeleteItem(item.TimeRecords[0]);
        }

        public async Task DeleteItem(TimeRecord item)
        {
            await this.manager.DeleteTaskAsync(item, true);
            // Requeries so the list drops the deleted record.
            await RefreshItems(false);
        }

        /// <summary>
        /// Each tab handler highlights its label, sets the view and rebuilds the list from the
        /// local table without syncing.
        /// </summary>
        private async void OnSingleTapped(object sender, EventArgs e)
        {
            this.ChangeColor(sender as Label);
            this.selectedView = "single";
            await RefreshItems(false);
        }

        private async void OnDayTapped(object sender, EventArgs e)
        {
            this.ChangeColor(sender as Label);
            this.selectedView = "day";
            await RefreshItems(false);
        }

        private async void OnMonthTapped(object sender, EventArgs e)
        {
            this.ChangeColor(sender as Label);
            this.selectedView = "month";
            await RefreshItems(false);
        }

        private async void OnYearTapped(object sender, EventArgs e)
        {
            this.ChangeColor(sender as Label);
            this.selectedView = "year";
            await RefreshItems(false);
        }

        private void ChangeColor(Label label)
        {
            // Resets all four tabs to the plain style before highlighting the tapped one.
            foreach (Label l in new Label[] { single, day, month, year })
            {
                l.TextColor = Color.FromHex("#007AFF");
                l.BackgroundColor = Color.White;
            }
            label.TextColor = Color.White;
            label.BackgroundColor = Color.FromHex("#007AFF");
        }

        private async void OnDateSelectionTapped(object sender, EventArgs e)
        {
            await CPU.DefaultManager.LoadDefault();
            // On return, OnAppearing reads the range again from the stored default filter rather
            // than from these fields.
            await Navigation.PushAsync(new DateRangeSelection(this.startDate, this.endDate));
        }
        #endregion
    }
}
