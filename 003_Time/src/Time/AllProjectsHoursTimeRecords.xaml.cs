/*
 * Shows the time records for one project and task pair, leaving out holiday, illness and feast-day
 * entries, with the newest first. Each record is wrapped in its own TimeRecordModel and paired
 * with its user. The list loads whenever the page appears. Pull-to-refresh first calls
 * GetItemsAsync(true) on the manager, then reloads the list, and reports any exception in an
 * alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
namespace Time
{
    public partial class AllProjectsHoursTimeRecords : ContentPage
    {
        ModelManager<TimeRecord> manager;
        string projectId, questId;
        public AllProjectsHoursTimeRecords(string idProject, string idQuest)
        {
            InitializeComponent();
            manager = ModelManager<TimeRecord>.DefaultManager;
            // An empty title sets the back button text shown on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "");
            projectId = idProject;
            questId = idQuest;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await RefreshItems(false);
        }
        async Task RefreshItems(bool syncItems)
        {
            var records = await manager.itemTable.Where(item => item.Project_Id == projectId && item.Task_Id == questId && !item.Holiday && !item.Illness && !item.Feast_Day).OrderByDescending(x => x.Start_Time).ToListAsync();
            List<TimeRecordModel> recordModels = new List<TimeRecordModel>();
            foreach(TimeRecord record in records)
            {
                // Each model holds exactly one record, so both range dates are just the current
                // time.
                TimeRecordModel recordModel = new TimeRecordModel(record.Start_Time,"single", DateTime.Now, DateTime.Now);
                recordModel.TimeRecords.Add(record);
                // Users are fetched one awaited call per record, so N records mean N sequential
                // lookups.
                User user = await ModelManager<User>.DefaultManager.GetItemAsync(record.User_Id);
                recordModel.User = user;
                recordModels.Add(recordModel);

            }
            listView.ItemsSource = recordModels;
        }
        async void OnRefreshing(object sender, EventArgs e)
        {
            var list = (ListView)sender;
            Exception error = null;
            try
            {
                await manager.GetItemsAsync(true);
                await RefreshItems(false);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                // This runs in finally so the spinner stops even when loading fails; the alert
                // waits until after it.
                list.EndRefresh();
            }
            if (error != null)
            {
                await DisplayAlert("Refresh Error", "Couldn't refresh data (" + error.Message + ")", "OK");
            }
        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

             // Clearing the selection raises this event again with null, which the check above
             // ignores.
             listView.SelectedItem = null;
        }
    }
}
