/*
 * Builds the app's side menu and lets the user start a manual sync of time records. The
 * constructor fills the menu list and the default label texts, then takes the shared default
 * ModelManager. Tapping the sync label first checks for a stored "email" property. If one exists,
 * a spinner replaces the label while SyncAsync runs, and afterwards the last-sync text is reloaded
 * from the "lastsync" application property. Padding is recalculated on every size allocation so
 * the content sits below the status bar.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Resources;
using Time.Resx;
using Plugin.InAppBilling;


namespace Time
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MasterPage : ContentPage
	{
		/// <summary>
		/// Assigned last in the constructor; the sync handler uses it.
		/// </summary>
		private ModelManager<TimeRecord> manager;

		public ListView ListView { get { return masterListView; } }

		public MasterPage()
		{
			InitializeComponent();

			SetMasterPageItems();

			lastSyncLabel.Text = AppResources.LastSync;
			lastSyncMomentLabel.Text = "---";
			syncNowLabel.Text = AppResources.SyncNow + "\n";

			manager = ModelManager<TimeRecord>.DefaultManager;
		}

		/// <summary>
		/// Each call builds a new collection and replaces the ListView's items, so every call reads
		/// the titles from AppResources again.
		/// </summary>
		public void SetMasterPageItems()
		{
			ObservableCollection<MasterPageItem> masterPageItems = new ObservableCollection<MasterPageItem>();

			masterPageItems.Add(new MasterPageItem
			{
				Title = AppResources.Login,
				IconSource = "login.png",
				TargetType = typeof(Login)
			});

			masterPageItems.Add(new MasterPageItem
			{
				Title = AppResources.Add,
				IconSource = "add.png",
				TargetType = typeof(AddTimeRecord)
			});

			masterPageItems.Add(new MasterPageItem
			{
				Title = AppResources.WorkingTimes,
				IconSource = "worktimes.png",
				TargetType = typeof(AllTimeRecords)
			});

			masterPageItems.Add(new MasterPageItem
			{
				Title = AppResources.Projects,
				IconSource = "projects.png",
				TargetType = typeof(AllProjectsHours)
			});

			masterPageItems.Add(new MasterPageItem
			{
				Title = AppResources.Settings,
				IconSource = "settings.png",
				TargetType = typeof(Settings)
			});

			// Logout targets the same Login page type as the first item.
			masterPageItems.Add(new MasterPageItem
			{
				Title = AppResources.Logout,
				IconSource = "door.png",
				TargetType = typeof(Login)
			});

			ListView.ItemsSource = masterPageItems;
		}


		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// The height comes from the platform's IHeight implementation, which is resolved
			// through DependencyService.
			double statusBarHeight = DependencyService.Get<IHeight>().StatusBarHeight();
			Padding = new Thickness(0.0, statusBarHeight, 0.0, 0.0);
		}

        private async void OnSyncNowLabelTapped(object sender, EventArgs e)
        {
            // Without a stored email, the alert tells the user where to add an account, and no
            // sync starts.
            if (!Application.Current.Properties.ContainsKey("email"))
            {
                await DisplayAlert(AppResources.NoPrilalorAccount, AppResources.NoPrilalorAccountText + "\n\n" + AppResources.See + " \"" + AppResources.Settings + "\" > \"" + AppResources.PrilalorAccount + "\".", AppResources.OK);
                return;
            }

            syncNowLabel.IsVisible = false;
            syncActivityIndicator.IsVisible = true;
            syncActivityIndicator.IsRunning = true;
            // Sync failures are swallowed, so the spinner is always hidden and the label is always
            // restored before the timestamp is refreshed.
            try
            {
                await manager.SyncAsync();
            }
            catch (Exception)
            {
            }
            syncActivityIndicator.IsRunning = false;
            syncActivityIndicator.IsVisible = false;
            syncNowLabel.IsVisible = true;

            UpdateLastSyncMoment();
        }

        public void UpdateLastSyncMoment()
        {
            if (Application.Current.Properties.ContainsKey("lastsync"))
            {
                try
                {
                    // RoundtripKind keeps the stored DateTimeKind, so ToLocalTime converts
                    // correctly. If the value is missing or cannot be parsed, the label keeps its
                    // old text, which starts as "---".
                    DateTime lastSyncMonent = DateTime.Parse(Application.Current.Properties["lastsync"] as string, null, System.Globalization.DateTimeStyles.RoundtripKind);
                    lastSyncMomentLabel.Text = lastSyncMonent.ToLocalTime().ToString("G");
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
