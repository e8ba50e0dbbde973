/*
 * Displays one project's time records grouped by quest. RefreshItems loads the project's records,
 * excluding holiday, illness and feast-day entries, newest first, attaches each record's user,
 * project and quest, and buckets the records by Task_Id. Only groups with at least one record are
 * bound to the list. Pull-to-refresh first calls the time record manager with true, then rebuilds
 * the groups. Tapping a group opens its time records, and the context action opens a PDF report
 * for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Time.Resx;
using Xamarin.Forms;

namespace Time
{
    public partial class AllProjectsHoursQuests : ContentPage
    {
        private ModelManager<Quest> manager;
        private string projectId;

        public AllProjectsHoursQuests(string idProject)
        {
            InitializeComponent();
            manager = ModelManager<Quest>.DefaultManager;

            NavigationPage.SetBackButtonTitle(this, "");
            projectId = idProject;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await RefreshItems(false);
        }

        private async System.Threading.Tasks.Task RefreshItems(bool syncItems)
        {
            // The project filter is applied here, so every later group holds only this project's
            // records.
            var allTimeRecords = await ModelManager<TimeRecord>.DefaultManager.itemTable
                .Where(item => item.Project_Id == projectId && !item.Holiday && !item.Illness && !item.Feast_Day)
                .OrderByDescending(x => x.Start_Time)
                .ToListAsync();

            //LOAD TIME RECORD DATA
            for (int i = 0; i < allTimeRecords.Count; i++)
            {
                TimeRecord timeRecord = allTimeRecords[i];

                if (timeRecord.User_Id != null)
                {
                    timeRecord.User = await ModelManager<User>.DefaultManager.GetItemAsync(timeRecord.User_Id);
                    timeRecord.User.Photo = null;
                }

                if (timeRecord.Project_Id != null)
                {
                    timeRecord.Project = await ModelManager<Project>.DefaultManager.GetItemAsync(timeRecord.Project_Id);
                }

                if (timeRecord.Task_Id != null)
                {
                    timeRecord.Quest = await ModelManager<Quest>.DefaultManager.GetItemAsync(timeRecord.Task_Id);
                }

                // Writing the record back into the list is what later FindAll calls read from.
                allTimeRecords[i] = timeRecord;
            }

            // Quests are not filtered by project here. Quests without matching records drop out at
            // the count checks below. Records whose Task_Id matches no returned quest appear in no
            // group.
            var items = await manager.GetItemsAsync(syncItems);

            List<QuestModel> listQuestModel = new List<QuestModel>();
            var questModel = new QuestModel(new Quest()
            {
                Name = AppResources.DefaultQuestAddTimeRecord
            });

            // Records with no task go into a group built around a new, unsaved Quest named from
            // the resources.
            questModel.TimeRecords = allTimeRecords.FindAll(x => x.Task_Id == null);
            if (questModel.TimeRecords.Count != 0)
            {
                listQuestModel.Add(questModel);
            }

            foreach (var quest in items)
            {
                questModel = new QuestModel(quest);
                questModel.TimeRecords = allTimeRecords.FindAll(x => x.Task_Id == quest.Id);
                if (questModel.TimeRecords.Count != 0)
                {
                    listQuestModel.Add(questModel);
                }
            }

            listView.ItemsSource = listQuestModel.OrderByDescending(x => x.Quest.Updated_At).ToList();
        }

        private async void OnRefreshing(object sender, EventArgs e)
        {
            var list = (ListView)sender;
            Exception error = null;
            try
            {
                await ModelManager<TimeRecord>.DefaultManager.GetItemsAsync(true);
                await RefreshItems(false);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                // Ending the refresh in finally stops the spinner even when loading throws. The
                // alert is shown only afterwards.
                list.EndRefresh();
            }

            if (error != null)
            {
                await DisplayAlert("Refresh Error", "Couldn't refresh data (" + error.Message + ")", "OK");
            }
        }

        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as QuestModel;
            if (item == null)
            {
                return;
            }

            // Clearing the selection lets the same row be tapped again. The resulting null
            // selection event returns early above.
            listView.SelectedItem = null;

            await Navigation.PushAsync(new AllProjectsHoursTimeRecords(projectId, item.Quest.Id));
        }

        async void OnWorkReportClicked(object sender, EventArgs e)
        {
            var menuItem = ((MenuItem)sender);
            // The cast assumes the menu item's CommandParameter is bound to the row's QuestModel.
            // Any other value throws here.
            var selectedModel = (QuestModel)menuItem.CommandParameter;
            await Navigation.PushAsync(new PdfViewerQuest(selectedModel));
        }
    }
}
