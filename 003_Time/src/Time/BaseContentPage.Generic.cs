/*
 * Lists the models of type T from ModelManager<T>, newest Updated_At first, filtered by archive
 * state, by search text and, on the User list, by the signed-in user's rights. Most handlers end
 * in RefreshItems, which rebuilds the list's ItemsSource; the showArchive flag set by the archive
 * label decides which items it keeps. Selecting an item either hands it back to the page beneath,
 * when that page asked for a pick, or opens an Add page for editing. Create, archive and delete
 * check CPU.DefaultManager.User's rights first, and delete also checks for dependent records.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Time.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time
{
    public partial class BaseContentPage<T> : ContentPage where T : BaseModel
    {
        /// <summary>
        /// The shared default manager for T, used for reading, saving and deleting items.
        /// </summary>
        private ModelManager<T> manager;
        /// <summary>
        /// True while the archive label is active: RefreshItems then keeps only archived items, and
        /// otherwise only unarchived ones.
        /// </summary>
        private bool showArchive;
        /// <summary>
        /// The title from before ' - ' and the archive word were appended; it is restored when the
        /// filter is turned off.
        /// </summary>
        private string oldTitle;

        public BaseContentPage()
        {
            // Runs first so that searchBar and listView exist before any handler or refresh uses
            // them.
            InitializeComponent();
            manager = ModelManager<T>.DefaultManager;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Reloads each time the page is shown, with syncItems false; only pull-to-refresh
            // passes true.
            await RefreshItems(false);
        }

        public async Task AndroidReload()
        {
            await RefreshItems(false);
        }

        public async Task RefreshItems(bool syncItems)
        {
            // Sorted newest Updated_At first before any filtering; the Where clauses that follow
            // keep that order.
            System.Collections.Generic.IEnumerable<T> queryResult = from x in await manager.GetItemsAsync(syncItems)
                orderby x.Updated_At descending
                select x;

            queryResult = queryResult.Where(x => x.Archived == showArchive);
            if (searchBar.Text != null)
            {
                queryResult =
                    queryResult.Where(x => x.GetType().GetProperty("Name").GetValue(x).ToString().ToLower().Contains(searchBar.Text.ToLower()));
            }

            // A signed-in non-admin on the User list sees only their own entry; with nobody signed
            // in, or for an admin, every user is listed.
            if (typeof(T) == typeof(User) && CPU.DefaultManager.User != null && !CPU.DefaultManager.User.Admin)
            {
                listView.ItemsSource = queryResult.Where(x => x.Id == CPU.DefaultManager.User.Id);
            }
            else
            {
                listView.ItemsSource = queryResult;
            }
        }

        public async void OnCreateClicked(object sender, EventArgs e)
        {
            // Create is allowed with no signed-in user, for an admin, or on Project and Quest
            // lists for a user with a Rule_Id; everyone else gets the access warning.
            var allowed = false;
            if (CPU.DefaultManager.User == null)
            {
                allowed = true;
            }

            if (CPU.DefaultManager.User != null && CPU.DefaultManager.User.Admin)
            {
                allowed = true;
            }

            if (CPU.DefaultManager.User != null && CPU.DefaultManager.User.Rule_Id != null && typeof(T) == typeof(Project))
            {
                allowed = true;
            }

            if (CPU.DefaultManager.User != null && CPU.DefaultManager.User.Rule_Id != null && typeof(T) == typeof(Quest))
            {
                allowed = true;
            }

            if (allowed)
            {
                // A null item makes the Add page open empty, for creating a new model.
                await Navigation.PushAsync(CreateAddModelPage(null));
            }
            else
            {
                await DisplayAlert(AppResources.Warning, AppResources.AccessRightsWarning, AppResources.OK);
            }
        }

        public async void OnRefreshing(object sender, EventArgs e)
        {
            var list = (ListView) sender;
            Exception error = null;
            // The error is kept rather than shown in catch, so the finally block stops the refresh
            // indicator before the alert opens.
            try
            {
                await RefreshItems(true);
            }
            catch (Exception ex)
            {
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
            // Clearing SelectedItem below raises this event again with null, and returning here
            // ignores that second call.
            if (e.SelectedItem == null)
            {
                return;
            }

            var addModelObject = (T) e.SelectedItem;
            // Deselecting lets the same row be tapped again later.
            listView.SelectedItem = null;

            Page pastPage = null;
            // The page beneath this one, if any, decides whether the tap is a pick to return or an
            // edit.
            if (Navigation.NavigationStack.Count >= 2)
            {
                pastPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
            }

            // Picker pages are matched by type name. AddTimeRecord and Login take a Project or
            // Quest, AddUser takes a WorkTimeModel and PrilalorAccount takes a User; each then
            // pops this page.
            if (pastPage != null && pastPage.GetType().Name == "AddTimeRecord")
            {
                var page = (AddTimeRecord) pastPage;
                if (addModelObject.GetType() == typeof(Project))
                {
                    page.Project = (Project) e.SelectedItem;
                }

                if (addModelObject.GetType() == typeof(Quest))
                {
                    page.Quest = (Quest) e.SelectedItem;
                }

                await Navigation.PopAsync();
            }
            else if (pastPage != null && pastPage.GetType().Name == "AddUser")
            {
                var page = (AddUser) pastPage;
                page.WorkTimeModel = (WorkTimeModel) e.SelectedItem;
                await Navigation.PopAsync();
            }
            else if (pastPage != null && pastPage.GetType().Name == "PrilalorAccount")
            {
                var page = (PrilalorAccount) pastPage;
                page.User = (User) e.SelectedItem;
                await Navigation.PopAsync();
            }
            else if (pastPage != null && pastPage.GetType().Name == "Login")
            {
                var page = (Login) pastPage;
                if (addModelObject.GetType() == typeof(Project))
                {
                    page.Project = (Project) e.SelectedItem;
                }

                if (addModelObject.GetType() == typeof(Quest))
                {
                    page.Quest = (Quest) e.SelectedItem;
                }

                await Navigation.PopAsync();
            }
            else
            {
                // With no picker page underneath, the item opens in its Add page for editing.
                await Navigation.PushAsync(CreateAddModelPage(addModelObject));
            }
        }


        public async void OnArchiveTapped(object sender, EventArgs e)
        {
            var label = sender as Label;
            var labelBackgoundActive = (Color) Application.Current.Resources["filterBackgroundColor"];
            var labelBackgoundInactive = (Color) Application.Current.Resources["modelCreationBackground"];

            // The label's current background tells the state: the inactive colour means the filter
            // is off and this tap turns it on, and any other colour turns it off.
            if (label.BackgroundColor == labelBackgoundInactive)
            {
                label.TextColor = Color.White;
                label.BackgroundColor = labelBackgoundActive;
                showArchive = true;
                oldTitle = Title;
                Title = Title + " - " + AppResources.ArchiveNoun;
            }
            else
            {
                label.TextColor = labelBackgoundActive;
                label.BackgroundColor = labelBackgoundInactive;
                showArchive = false;
                Title = oldTitle;
            }

            await RefreshItems(false);
        }

        public async void OnArchiveClicked(object sender, EventArgs e)
        {
            // CommandParameter is the item that CreateCell bound to the menu item.
            var item = ((T) ((MenuItem) sender).CommandParameter);
            if (item.GetType() == typeof(Project) || item.GetType() == typeof(Quest))
            {
                // Non-admins may not archive Projects or Quests; with nobody signed in, the toggle
                // goes ahead.
                if (CPU.DefaultManager.User != null && !CPU.DefaultManager.User.Admin)
                {
                    await DisplayAlert(AppResources.Warning, AppResources.NoAdminPrilalorAccount, AppResources.OK);
                    return;
                }
            }

            // A toggle, so the same action archives and unarchives; the change is saved before the
            // list reloads.
            item.Archived = !item.Archived;

            await manager.SaveTaskAsync(item, true);
            await RefreshItems(false);
        }

        public async void OnDeleteClicked(object sender, EventArgs e)
        {
            var mi = ((MenuItem) sender);
            var item = ((T) mi.CommandParameter);

            if (item.GetType() == typeof(User))
            {
                // Neither the signed-in user nor PuppetUser can be deleted, and the check below
                // also refuses any user marked as Owner.
                if (CPU.DefaultManager.User?.Id == item.Id || CPU.DefaultManager.PuppetUser?.Id == item.Id)
                {
                    await DisplayAlert(AppResources.Warning, AppResources.LoggedInDelete, AppResources.OK);
                    return;
                }

                // The cast goes through object because T cannot be cast to User directly; the type
                // check above makes it valid.
                if (((User)(object) item).Owner)
                {
                    await DisplayAlert(AppResources.Warning, AppResources.OwnerDelete, AppResources.OK);
                    return;
                }
            }

            if (item.GetType() == typeof(Project) || item.GetType() == typeof(Quest))
            {
                if (CPU.DefaultManager.User != null && !CPU.DefaultManager.User.Admin)
                {
                    await DisplayAlert(AppResources.Warning, AppResources.AccessRightsDelete, AppResources.OK);
                    return;
                }
            }

            // Once the permission checks pass, dependent records decide whether the delete
            // happens.
            if (await CanDelete(item))
            {
                await DeleteItem(item);
            }
            else
            {
                await DisplayAlert(AppResources.Warning, AppResources.DependentDelete, AppResources.OK);
            }
        }

        private async Task<Boolean> CanDelete(T item)
        {
            // A Project or Quest with any time record, or a WorkTimeModel assigned to any user,
            // cannot be deleted; types not checked here return true.
            if (item.GetType() == typeof(Project))
            {
                var timeRecords = await ModelManager<TimeRecord>.DefaultManager.itemTable.Where(x => x.Project_Id == item.Id).ToListAsync();

                var canDelete = (timeRecords.Count == 0);
                return canDelete;
            }
            else if (item.GetType() == typeof(Quest))
            {
                var timeRecords = await ModelManager<TimeRecord>.DefaultManager.itemTable.Where(x => x.Task_Id == item.Id).ToListAsync();

                var canDelete = (timeRecords.Count == 0);
                return canDelete;
            }
            else if (item.GetType() == typeof(User))
            {
                var timeRecords = await ModelManager<TimeRecord>.DefaultManager.itemTable.Where(x => x.User_Id == item.Id).ToListAsync();

                if (timeRecords.Count == 0)
                {
                    return true;
                }
                else
                {
                    // A user with time records is only deleted if the prompt's answer equals the
                    // Delete text, and then every one of those records is deleted first. The -1
                    // leaves the answer's length unlimited. Cancel or any other answer returns
                    // false, which shows the dependency warning.
                    var result = await DisplayPromptAsync(AppResources.Warning, AppResources.UserTimeRecordConnectionDelete + "\n\n" + AppResources.UserTimeRecordConfirmDelete + "\n\n" + AppResources.Delete, AppResources.ConfirmedDelete, AppResources.CancelActionSheetAddUser, AppResources.Input, -1, Keyboard.Create(KeyboardFlags.CapitalizeSentence), "");
                    if (result == AppResources.Delete)
                    {
                        foreach (var record in timeRecords)
                        {
                            await ModelManager<TimeRecord>.DefaultManager.DeleteTaskAsync(record, false);
                        }

                        return true;
                    }
                    return false;
                }
            }

            else if (item.GetType() == typeof(WorkTimeModel))
            {
                var timeRecords = await ModelManager<User>.DefaultManager.itemTable.Where(x => x.Work_Time_Model_Id == item.Id).ToListAsync();

                var canDelete = (timeRecords.Count == 0);
                return canDelete;
            }

            return true;
        }

        public async Task DeleteItem(T item)
        {
            // Deletes through the shared manager, then reloads the list without sync.
            await manager.DeleteTaskAsync(item, true);
            await RefreshItems(false);
        }

        private Page CreateAddModelPage(T item)
        {
            var type = typeof(T);
            // The Add page is found by naming convention: "Add" plus T's name in T's namespace, so
            // Project opens AddProject. Type.GetType searches this assembly, and the page's
            // constructor must take one T, which is null for a new item.
            var pageName = "Add" + type.Name;

            return (Page) Activator.CreateInstance(Type.GetType($"{type.Namespace}.{pageName}"), new object[] { item });
        }

        public async void OnSearchButtonPressed(object sender, EventArgs e)
        {
            await RefreshItems(false);
        }

        /// <summary>
        /// Each text change reloads and refilters the list.
        /// </summary>
        public async void OnTextChanged(object sender, EventArgs e)
        {
            await RefreshItems(false);
        }
    }
}
