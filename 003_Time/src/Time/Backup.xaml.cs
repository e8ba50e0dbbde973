/*
 * Copies the local SQLite store to a timestamped backup file and passes it to a platform mail
 * service, and can restore the store after the user confirms. On iOS the constructor hides button1
 * and button2 and starts the backup-and-mail flow at once. On other platforms the two click
 * handlers drive backup and restore. Both flows use the same source path, built from the mobile
 * services default database directory and a fixed file name.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.WindowsAzure.MobileServices;
using System.IO;

namespace Time
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class Backup : ContentPage
	{
		public Backup ()
		{
			InitializeComponent ();

			// The platform check compares against the literal string "iOS", so any other platform
			// keeps both buttons visible and sends nothing until a click.
			if (Device.RuntimePlatform == "iOS") {
				button1.IsVisible = false;
				button2.IsVisible = false;
				BackupAndMail();
			} 
		}

		void BackupAndMail() {
			// The timestamp is UTC and uses dashes only, so the file name has no colons or spaces,
			// and names sort in time order.
			var datetime = DateTime.UtcNow.ToString("yyyy-MM-dd-HH-mm-ss");
			var backupFile = DependencyService.Get<IFileSystem>().BackupDatabase(OriginPath(), "backup-" + datetime + "-" + OriginDatabaseName());
			// The MIME type marks the attachment as a SQLite database; the subject and body come
			// from localized resources.
			var data = new Dictionary <string, string> { {"subject", Resx.AppResources.BackupData}, {"messageBody", Resx.AppResources.MessageBodyBackup}, {"mimeType", "application/x-sqlite3"} };
			DependencyService.Get<ISendMail>().SendMail (backupFile, this, data);
		}

		private string OriginPath()
		{
			return Path.Combine(MobileServiceClient.DefaultDatabasePath, OriginDatabaseName());
		}

		private string OriginDatabaseName()
		{
			return "localstore.db";
		}

		void OnBackupClicked(object sender, EventArgs e)
		{
			BackupAndMail ();
		}

		async void OnRestoreClicked(object sender, EventArgs e)
		{
			var accepted = await this.DisplayAlert(Resx.AppResources.Warning, Resx.AppResources.WarningBackup, Resx.AppResources.OK, Resx.AppResources.CancelButtonLogin);
			// On cancel the method returns before touching the database.
			if (!accepted) {
				return;
			}
			// The boolean result of RestoreDatabase picks between the success and failure alerts.
			if (DependencyService.Get<IFileSystem>().RestoreDatabase (OriginPath())) {
				await DisplayAlert (Resx.AppResources.Success, Resx.AppResources.RestoreSuccessBackup, Resx.AppResources.OK);
			} else {
				await DisplayAlert (Resx.AppResources.Warning, Resx.AppResources.RestoreFailBackup, Resx.AppResources.OK);
			}
		}
	}
}
