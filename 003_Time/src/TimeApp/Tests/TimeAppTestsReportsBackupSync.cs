/*
 * Runs a second set of end-to-end checks. It uses the data folder of TimeAppTests when that
 * fixture has already set TIME_DATA_DIR, and a fresh folder otherwise. StartApp initialises the
 * host and saves its own work time model, the admin Rita, a project and two February 2023 records
 * straight into the store. It then starts the app, sets a 2023 filter and logs Rita in. The tests
 * build PDFs from month, year and project rows, mail and restore a backup, try sign-up and sync,
 * and try a purchase, checking the host's recorded messages and written files.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.WindowsAzure.MobileServices;
using NUnit.Framework;
using Time.Resx;
using TimeHost;
using Xamarin.Forms;

namespace Time.Tests
{
    /// <summary>Runs after TimeAppTests (the store is shared). Reports as PDF, backup and restore, account and sync, purchases: on data of their own, in the stand-in host.</summary>
    [TestFixture]
    public class TimeAppTestsReportsBackupSync
    {
        /// <summary>
        /// Saved in StartApp; Job2 deletes one of her records and expects the restore to bring it
        /// back.
        /// </summary>
        User rita;

        [TestFixtureSetUp]
        public void StartApp()
        {
            // Set only when unset, so a run after TimeAppTests reuses its folder and store.
            if (Environment.GetEnvironmentVariable("TIME_DATA_DIR") == null)
                Environment.SetEnvironmentVariable("TIME_DATA_DIR", Path.Combine(Path.GetTempPath(), "timeapp-tests-" + Guid.NewGuid().ToString("N")));
            PhoneHost.Init();
            var model = new WorkTimeModel { Name = "Reports", Monday = TimeSpan.FromHours(8), Tuesday = TimeSpan.FromHours(8) };
            ModelManager<WorkTimeModel>.DefaultManager.SaveTaskAsync(model, false).Wait();
            rita = new User { Name = "Rita", Admin = true, Rate = 50, Work_Time_Model_Id = model.Id };
            ModelManager<User>.DefaultManager.SaveTaskAsync(rita, false).Wait();
            var project = new Project { Name = "Report project" };
            ModelManager<Project>.DefaultManager.SaveTaskAsync(project, false).Wait();
            // Feb 6 and 7, 2023 are a Monday and a Tuesday, the model's 8-hour days; 08:00 to
            // 17:00 less the 1 hour pause nets 8 hours each.
            foreach (int day in new[] { 6, 7 })
                ModelManager<TimeRecord>.DefaultManager.SaveTaskAsync(new TimeRecord { User_Id = rita.Id, Project_Id = project.Id, Start_Time = new DateTime(2023, 2, day, 8, 0, 0), End_Time = new DateTime(2023, 2, day, 17, 0, 0), Pause = TimeSpan.FromHours(1), Time_Zone = "Etc/UTC" }, false).Wait();

            PhoneHost.Start();
            // The default settings may not exist right after the start, so they are polled for.
            var defaults = Ui.WaitFor(() => CPU.DefaultManager.Default);
            defaults.Filter_Start = "2023-01-01";
            defaults.Filter_End = "2023-12-31";
            ModelManager<Default>.DefaultManager.SaveTaskAsync(defaults, false).Wait();
            CPU.DefaultManager.User = CPU.DefaultManager.PuppetUser = rita;
        }

        static MasterPage Menu => (MasterPage)((MainPage)Ui.App.MainPage).Flyout;

        /// <summary>
        /// Polls the database folder for a PDF whose file name contains name and returns its bytes;
        /// WaitFor throws if none appears.
        /// </summary>
        static byte[] SavedPdf(string name) => Ui.WaitFor(() =>
        {
            var file = new DirectoryInfo(MobileServiceClient.DefaultDatabasePath).GetFiles("*.pdf").FirstOrDefault(f => f.Name.Contains(name));
            return file == null ? null : File.ReadAllBytes(file.FullName);
        });

        [Test]
        public void Job1_MonthAndProjectReportsBecomePdfs()
        {
            Ui.Select(Menu.ListView, i => ((MasterPageItem)i).Title == AppResources.WorkingTimes);
            var all = Ui.Shows<AllTimeRecords>();
            Ui.Tap(Ui.Named<Label>(all, "month"));
            // Rows come grouped, so the groups are flattened to find the February row that holds
            // both saved records.
            var february = Ui.WaitFor(() => ((System.Collections.IEnumerable)Ui.Named<ListView>(all, "listView").ItemsSource)?.Cast<GroupedTimeRecordModel>()
                .SelectMany(g => g).FirstOrDefault(m => m.Date.Month == 2 && m.TimeRecords.Count == 2));
            PhoneHost.AnswerActionSheet = a => AppResources.SimpleMonthPdfAllTimeRecords;
            Ui.Named<ListView>(all, "listView").SelectedItem = february;
            var viewer = Ui.Shows<PdfViewer>();
            StringAssert.Contains("Report project", ((HtmlWebViewSource)Ui.Named<WebView>(viewer, "browser").Source).Html);
            // A PDF file begins with the ASCII bytes %PDF, so the first four bytes of the saved
            // file are checked.
            StringAssert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(SavedPdf("Rita 2023-02"), 0, 4));

            Ui.BackTo<AllTimeRecords>();
            Ui.Tap(Ui.Named<Label>(all, "year"));
            Ui.Named<ListView>(all, "listView").SelectedItem = Ui.WaitFor(() => ((System.Collections.IEnumerable)Ui.Named<ListView>(all, "listView").ItemsSource)?.Cast<GroupedTimeRecordModel>()
                .SelectMany(g => g).FirstOrDefault(m => m.Date.Year == 2023 && m.TimeRecords.Count == 2));
            viewer = Ui.Shows<PdfViewer>();
            // The year row's PDF is named after the year's start date, and it must hold more than
            // 1000 bytes.
            Assert.Greater(SavedPdf("Rita 2023-01-01").Length, 1000);

            // The viewer's second toolbar button exports; with nothing purchased it only shows the
            // extension message.
            Ui.Toolbar(viewer, 1);
            StringAssert.Contains(AppResources.ExtensionRequired, Ui.WaitFor(() => Ui.LastShown()?.Contains(AppResources.ExtensionRequired) == true ? Ui.LastShown() : null), "export is a paid extension");

            Ui.Select(Menu.ListView, i => ((MasterPageItem)i).Title == AppResources.Projects);
            var projects = Ui.Shows<AllProjectsHours>();
            var project = Ui.WaitFor(() => ((System.Collections.IEnumerable)Ui.All<ListView>(projects).First().ItemsSource)?.Cast<ProjectModel>().FirstOrDefault(p => p.Name == "Report project"));
            // The project report page is pushed directly, with the row's model.
            projects.Navigation.PushAsync(new PdfViewerProject(project));
            Assert.Greater(SavedPdf("Report project").Length, 1000);
        }

        [Test]
        public void Job2_BackupIsMailedAndRestored()
        {
            Ui.Setting(AppResources.BackupData);
            var backup = Ui.Shows<Backup>();
            ((IButtonController)Ui.Named<Button>(backup, "button1")).SendClicked();
            string mailed = HostServices.Mailed.Last();
            StringAssert.EndsWith("-localstore.db", mailed);
            Assert.IsTrue(File.Exists(mailed));

            var record = ModelManager<TimeRecord>.DefaultManager.GetItemsAsync().Result.First(r => r.User_Id == rita.Id);
            ModelManager<TimeRecord>.DefaultManager.DeleteTaskAsync(record, false).Wait();
            Assert.IsFalse(ModelManager<TimeRecord>.DefaultManager.GetItemsAsync().Result.Any(r => r.Id == record.Id));
            // Alerts are answered yes so the restore's confirmation goes through, and are set back
            // to no afterwards for later tests.
            PhoneHost.AnswerAlert = a => true;
            ((IButtonController)Ui.Named<Button>(backup, "button2")).SendClicked();
            StringAssert.Contains(AppResources.RestoreSuccessBackup, Ui.WaitFor(() => Ui.LastShown()?.Contains(AppResources.RestoreSuccessBackup) == true ? Ui.LastShown() : null));
            PhoneHost.AnswerAlert = a => false;

            Ui.Select(Menu.ListView, i => ((MasterPageItem)i).Title == AppResources.WorkingTimes);
            var all = Ui.Shows<AllTimeRecords>();
            // The single view lists each record; the wait throws unless the deleted record's Id is
            // back after the restore.
            Ui.Tap(Ui.Named<Label>(all, "single"));
            Ui.WaitFor(() => ((System.Collections.IEnumerable)Ui.Named<ListView>(all, "listView").ItemsSource)?.Cast<GroupedTimeRecordModel>()
                .SelectMany(g => g).SelectMany(m => m.TimeRecords).FirstOrDefault(r => r.Id == record.Id));
        }

        /// <summary>
        /// Waits until the last shown message contains text and returns the whole message.
        /// </summary>
        static string Alert(string text) => Ui.WaitFor(() => Ui.LastShown()?.Contains(text) == true ? Ui.LastShown() : null);

        [Test]
        public void Job3_SignInAndSyncFailAsTheCodeHandlesIt()
        {
            Ui.Setting(AppResources.PrilalorAccount);
            var account = Ui.Shows<PrilalorAccount>();
            // Sign-up ends in a warning here, and no e-mail property may be stored.
            Ui.Tap(Ui.Named<Label>(account, "change"));
            Ui.Named<Entry>(account, "email").Text = "rita@example.org";
            Ui.Named<Entry>(account, "password").Text = "Secret123!";
            Ui.Tap(Ui.Named<Label>(account, "signUp"));
            StringAssert.StartsWith(AppResources.Warning, Alert("not available"), "the service is not rebuilt");
            Assert.IsFalse(Ui.App.Properties.ContainsKey("email"), "nothing is stored");

            // Sync depends on the e-mail property: without it the no-account text shows, and with
            // it the attempt ends in "not available". The e-mail is then removed; no lastsync is
            // stored, so the label keeps ---.
            Ui.Tap(Ui.Named<Label>(Menu, "syncNowLabel"));
            Alert(AppResources.NoPrilalorAccountText);
            Ui.App.Properties["email"] = "rita@example.org";
            Ui.Tap(Ui.Named<Label>(Menu, "syncNowLabel"));
            Alert("not available");
            Ui.App.Properties.Remove("email");
            Assert.IsFalse(Ui.App.Properties.ContainsKey("lastsync"));
            Assert.AreEqual("---", Ui.Named<Label>(Menu, "lastSyncMomentLabel").Text);
        }

        [Test]
        public void Job4_PurchasesLeaveTheGatesShut()
        {
            // With T as Page the BackTo loop pops nothing and returns the current page, whose
            // Navigation pushes the extensions page.
            Ui.BackTo<Page>().Navigation.PushAsync(new Extensions());
            var extensions = Ui.Shows<Extensions>();
            // The buy button of the all-extensions product is found by its ClassId ending in .all.
            var buy = Ui.WaitFor(() => Ui.All<Button>(extensions).FirstOrDefault(b => b.ClassId?.EndsWith(".all") == true));
            ((IButtonController)buy).SendClicked();
            Alert("No store is available");
            ((IButtonController)Ui.All<Button>(extensions).Single(b => b.Text == AppResources.RestorePurchases)).SendClicked();
            Assert.IsFalse(Ui.App.Properties.ContainsKey("purchases") || Ui.App.Properties.ContainsKey("claims"));
            Assert.IsFalse(CPU.DefaultManager.ExtensionPurchased("export").Result);
            Assert.IsFalse(CPU.DefaultManager.ExtensionPurchased("infiniterecords").Result);
        }
    }
}
