/*
 * Builds and shows a list of projects with their total worked hours. RefreshItems loads the time
 * records that are not marked as holiday, illness or feast day. It attaches each record's project,
 * quest and user from lists loaded in full, and drops records that belong to archived projects. It
 * then groups the records into ProjectModel rows, including an extra row for records with no
 * project, and binds them to listView. Pull-to-refresh syncs time records before rebuilding, and
 * tapping a row opens that project's quest breakdown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;

namespace Time
{
    public partial class AllProjectsHours : ContentPage
    {
        ModelManager<Project> manager;

        public AllProjectsHours()
        {
            InitializeComponent();
            manager = ModelManager<Project>.DefaultManager;
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("AllProjectsHours Visited");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Passing false rebuilds from locally held items on every appearance without a sync.
            await RefreshItems(false);
        }

        async Task RefreshItems(bool syncItems)
        {
            // Records come newest first, and FindAll keeps that order inside each project row.
            var allTimeRecords = await ModelManager<TimeRecord>.DefaultManager
                .itemTable.Where(item => item.Holiday == false && item.Illness == false && item.Feast_Day == false)
                .OrderByDescending(x => x.Start_Time)
                .ToListAsync();

            var timeRecords = new List<TimeRecord>();
            var allProjects = await ModelManager<Project>.DefaultManager.GetItemsAsync(false);
            var allQuests = await ModelManager<Quest>.DefaultManager.GetItemsAsync(false);
            var allUsers = await ModelManager<User>.DefaultManager.GetItemsAsync(false);

            for (int i = 0; i < allTimeRecords.Count; i++)
            {
                var timeRecord = allTimeRecords[i];

                if (timeRecord.Project_Id != null)
                {
                    // FirstOrDefault leaves Project null when no loaded project matches, and such
                    // a record is kept rather than skipped.
                    timeRecord.Project = (from x in allProjects where x.Id == timeRecord.Project_Id select x).FirstOrDefault();

                    if (timeRecord.Project != null && timeRecord.Project.Archived == true)
                    {
                        continue;
                    }
                }
                if (timeRecord.Task_Id != null)
                {
                    timeRecord.Quest = (from x in allQuests where x.Id == timeRecord.Task_Id select x).FirstOrDefault();
                }
                if (timeRecord.User_Id != null)
                {
                    timeRecord.User = (from x in allUsers where x.Id == timeRecord.User_Id select x).FirstOrDefault();
                    if (timeRecord.User != null)
                    {
                        // This clears Photo on the User instance taken from allUsers, so every
                        // record pointing to the same user shares the cleared value.
                        timeRecord.User.Photo = null;
                    }
                }

                timeRecords.Add(timeRecord);
            }

            var items = await manager.GetItemsAsync(syncItems);
            var itemModels = new List<ProjectModel>();

            // This placeholder project has no Id, so the records whose Project_Id is null are
            // gathered under it.
            var defaultProject = new Project() { Name = Resx.AppResources.DefaultProjectAddTimeRecord };
            var defaultItemModel = new ProjectModel(defaultProject);
            defaultItemModel.TimeRecords = timeRecords.FindAll(x => x.Project_Id == null);
            itemModels.Add(defaultItemModel);

            foreach (var item in items)
            {
                var itemModel = new ProjectModel(item);

                // A record whose Project_Id matches no item returned by the manager appears in no
                // row.
                itemModel.TimeRecords = timeRecords.FindAll(x => x.Project_Id == item.Id); 

                itemModels.Add(itemModel);
            }

            // Rows are sorted by the project's last update, and rows of archived projects are
            // removed, so their hours never show even though their models were built.
            listView.ItemsSource = itemModels.OrderByDescending(x => x.Project.Updated_At).Where(y => y.Project.Archived == false);
        }

        async void OnRefreshing(object sender, EventArgs e)
        {
            var list = (ListView)sender;
            Exception error = null;
            try
            {
                // Time records are synced first, so the following local rebuild sees the pulled
                // data, while projects, quests and users are not synced here.
                await ModelManager<TimeRecord>.DefaultManager.GetItemsAsync(true);
                await RefreshItems(false);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                // Because EndRefresh runs in finally, the spinner stops even when loading throws,
                // and the alert is shown only after that.
                list.EndRefresh();
            }

            if (error != null)
            {
                await DisplayAlert("Refresh Error", "Couldn't refresh data (" + error.Message + ")", "OK");
            }
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var itemModel = e.SelectedItem as ProjectModel;
            // Setting SelectedItem to null below raises this event again with a null item, and
            // this check ends that second call.
            if (itemModel == null)
                return;

            // unselect item
            listView.SelectedItem = null;

            // go to hours with quests of selected project
            await Navigation.PushAsync(new AllProjectsHoursQuests(itemModel.Project.Id));
        }

        async void OnWorkReportClicked(object sender, EventArgs e)
        {
            // The cast expects the menu item's CommandParameter to be the row's ProjectModel and
            // throws otherwise.
            var itemmodel = (ProjectModel)((MenuItem)sender).CommandParameter;

            await Navigation.PushAsync(new PdfViewerProject(itemmodel));
        }
    }

    public class ProjectModel
    {
        public ProjectModel(Project project)
        {
            Project = project;
            // The list starts empty, so Hours reports zero until records are assigned.
            TimeRecords = new List<TimeRecord>();
        }

        public string Name
        {
            get
            {
                return Project.Name;
            }
        }

        public string Hours
        {
            get
            {
                // The total is recomputed on every read from the current list.
                var timeRecords = TimeRecords;
                
                var sumTimeTotal = TimeSpan.Zero;

                // calculate sum
                foreach (var item in timeRecords)
                {
                    // Each record adds its span minus its pause, for example 08:00 to 12:30 with a
                    // 0:30 pause adds 4:00.
                    sumTimeTotal += (item.End_Time - item.Start_Time);
                    sumTimeTotal -= item.Pause; // remove breaks
                }

                return CPU.DefaultManager.TimeSpanAsHHMMString(sumTimeTotal);
            }
        }

        public Project Project { get; set; }
        public List<TimeRecord> TimeRecords { get; set; }
    }
}
