/*
 * Builds the settings menu as a list of items, each pairing a localized title and icon with a page
 * type, and opens the matching page when a row is tapped. Which items appear depends on the
 * platform and on the current user's admin flag. A selection first awaits saving attribution
 * details, then pushes the page whose type matches, then clears the selection so the same row can
 * be tapped again.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.AppCenter.Analytics;
using Time.Resx;
using Xamarin.Forms;

namespace Time
{
	public partial class Settings : ContentPage
	{
		public Settings()
		{
			Init();
		}

		void Init()
		{
			InitializeComponent();
			// Sets the back-button title that pages pushed from here show for this page to empty
			// text.
			NavigationPage.SetBackButtonTitle(this, "");
			AddViewCells();
		}

		/// <summary>
		/// The flag's value is never read: this overload always shows Intro modally, without
		/// animation, after the normal setup, and the push is not awaited.
		/// </summary>
		public Settings(bool showIntro)
		{
			Init();
			Navigation.PushModalAsync(new Intro(), false);
		}

		private void AddViewCells()
		{
			var settingsItems = new ObservableCollection<SettingsItem>
			{
				new SettingsItem(AppResources.PrilalorAccount, "sync.png",typeof (PrilalorAccount)),
			};

			if (Device.RuntimePlatform == "iOS")
				settingsItems.Add(new SettingsItem(AppResources.Extensions, "extensions.png", typeof(Extensions)));

			// A missing user counts as admin, so with no user signed in every entry is listed.
			bool isAdmin = CPU.DefaultManager.User == null || CPU.DefaultManager.User.Admin;
			if (isAdmin)
			{
				settingsItems.Add(new SettingsItem(AppResources.ProjectsSettings, "projects.png", typeof(AllProjects)));
				settingsItems.Add(new SettingsItem(AppResources.Tasks, "tasks.png", typeof(AllQuests)));
			}
			// The order of the Add calls is the on-screen order, so for admins Employees sits
			// between Tasks and TimeSheets.
			settingsItems.Add(new SettingsItem(AppResources.Employees, "workers.png", typeof(AllUsers)));
			if (isAdmin)
				settingsItems.Add(new SettingsItem(AppResources.TimeSheets, "timemodels.png", typeof(AllWorkTimeModels)));
			settingsItems.Add(new SettingsItem(AppResources.BackupData, "backup.png", typeof(Backup)));
			settingsItems.Add(new SettingsItem(AppResources.Defaults, "defaults.png", typeof(DefaultValues)));
			settingsItems.Add(new SettingsItem(AppResources.Manual, "manual.png", typeof(Manual)));
			settingsItems.Add(new SettingsItem(AppResources.AppInfo, "info.png", typeof(AppInfo)));

			settingsListView.ItemsSource = settingsItems;
		}

		public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as SettingsItem;
			if (item == null)
				return;
			// Awaited before any navigation, for every non-null selection.
			await DependencyService.Get<IFileSystem>().SaveAttributionDetails();

			// ReSharper disable once PossibleNullReferenceException
			if (item.TargetType == typeof(AllUsers))
				await Navigation.PushAsync(new AllUsers());
			// ReSharper disable once PossibleNullReferenceException
			if (item.TargetType == typeof(Manual))
				await Navigation.PushAsync(new Manual());
			if (item.TargetType == typeof(AppInfo))
				await Navigation.PushAsync(new AppInfo());
			if (item.TargetType == typeof(AllProjects))
				await Navigation.PushAsync(new AllProjects());
			if (item.TargetType == typeof(AllQuests))
				await Navigation.PushAsync(new AllQuests());
			if (item.TargetType == typeof(AllWorkTimeModels))
				await Navigation.PushAsync(new AllWorkTimeModels());
			if (item.TargetType == typeof(DefaultValues))
				await Navigation.PushAsync(new DefaultValues());
			if (item.TargetType == typeof(Backup))
			{
				Analytics.TrackEvent("Backup Pressed");
				await Navigation.PushAsync(new Backup());
			}
			if (item.TargetType == typeof(PrilalorAccount))
				await Navigation.PushAsync(new PrilalorAccount());
			if (item.TargetType == typeof(Extensions))
				await Navigation.PushAsync(new Extensions());

			// Setting SelectedItem to null raises this handler again with a null item, which the
			// early return ignores.
			settingsListView.SelectedItem = null;
		}
	}
}
