/*
 * Drives the app end to end through the Ui helpers, the way a user's taps would, then checks what
 * the store and the screens hold. StartApp points TIME_DATA_DIR at a fresh temporary folder and
 * starts the host once for the whole fixture, so every test shares one store and one running app.
 * Later tests build on data that earlier ones leave. Job2 uses the single work time model made in
 * Job1 and checks Ada's password. Job3 logs in as Ada and uses Alpha and Build, and the last test
 * adds records beyond the count Job3 reaches.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.Generic;
using NUnit.Framework;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Time.Resx;
using TimeHost;
using Xamarin.Forms;

namespace Time.Tests
{
    /// <summary>The four jobs of the Time app, run in order as a new user would, in the stand-in host.</summary>
    [TestFixture]
    public class TimeAppTests
    {
        [TestFixtureSetUp]
        public void StartApp()
        {
            // Each run gets a folder named by a new GUID, so no data from an earlier run is in the
            // store; the variable is set before PhoneHost.Start.
            string data = Path.Combine(Path.GetTempPath(), "timeapp-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TIME_DATA_DIR", data);
            PhoneHost.Start();
        }

        static MasterPage Menu => ((MainPage)Ui.App.MainPage).Flyout as MasterPage;

        /// <summary>
        /// Selects the menu row whose title matches; Ui.Select throws if no row has that title.
        /// </summary>
        static void PickMenu(string title) => Ui.Select(Menu.ListView, i => ((MasterPageItem)i).Title == title);

        /// <summary>
        /// Goes to Settings, then Employees, presses the user list's first toolbar button and
        /// returns the add-user page that opens.
        /// </summary>
        static AddUser OpenNewUser()
        {
            Ui.Setting(AppResources.Employees);
            Ui.Toolbar(Ui.Shows<AllUsers>());
            return Ui.Shows<AddUser>();
        }

        /// <summary>
        /// Adds one named item to a settings list: opens the list page TList from settings, presses
        /// its first toolbar button to reach TAdd, fills the entry called name and saves with
        /// TAdd's first toolbar button. Errors such as a duplicate name can then be read from
        /// Ui.LastShown.
        /// </summary>
        static void AddModel<TList, TAdd>(string setting, string name) where TList : Page where TAdd : Page
        {
            Ui.Setting(setting);
            Ui.Toolbar(Ui.Shows<TList>());
            var add = Ui.Shows<TAdd>();
            Ui.Named<Entry>(add, "name").Text = name;
            Ui.Toolbar(add);
        }

        [Test]
        public void Job1_FirstStartShowsIntroThenMenuRules()
        {
            // On the first start with an empty store, the intro is on screen while the detail
            // stack's root is already Settings.
            var intro = Ui.Shows<Intro>();
            Assert.IsInstanceOf<Settings>(((NavigationPage)((MainPage)Ui.App.MainPage).Detail).RootPage);
            // Ui.Tap fires the first gesture recognizer, so only a label that has one can be
            // tapped; the last such label leaves the intro.
            Ui.Tap(Ui.All<Label>(intro).Last(l => l.GestureRecognizers.Count > 0));
            Ui.Shows<Settings>();

            // With no user logged in, Add only warns about access rights and the screen stays on
            // Settings.
            PickMenu(AppResources.Add);
            StringAssert.Contains(AppResources.AccessRightsWarning, Ui.LastShown());
            Assert.IsInstanceOf<Settings>(Ui.Visible, "nobody is logged in");

            // A work time model must exist first, because the new user below is given the single
            // stored model.
            AddModel<AllWorkTimeModels, AddWorkTimeModel>(AppResources.TimeSheets, "Full time");
            var user = OpenNewUser();
            Ui.Named<Entry>(user, "name").Text = "Ada";
            Ui.Named<Entry>(user, "localPassword").Text = "Secret123!";
            Ui.Named<Entry>(user, "email").Text = "ada@example.org";
            user.WorkTimeModel = ModelManager<WorkTimeModel>.DefaultManager.GetItemsAsync().Result.Single();
            Ui.Toolbar(user);
            Ui.Shows<AllUsers>();
            Assert.AreEqual("Ada", CPU.DefaultManager.User.Name, "the first admin is logged in");

            // Starting the host again while a user is stored opens Login instead of the intro.
            PhoneHost.Start();
            Assert.IsInstanceOf<Login>(Ui.Visible, "with a user, Login is the first page");
            var login = (Login)Ui.Visible;
            CPU.DefaultManager.NullUsers();
            // The prompt shown on picking Ada is answered with the password set above; a correct
            // password ends on AddTimeRecord with Ada as admin.
            PhoneHost.AnswerPrompt = p => "Secret123!";
            Ui.Select(login.ListView, u => ((User)u).Name == "Ada");
            Ui.Shows<AddTimeRecord>();
            Assert.IsTrue(CPU.DefaultManager.User.Admin);
        }
    
        [Test]
        public void Job2_ProjectsTasksAndUsers()
        {
            // The second Alpha must be refused with the unique-name message; Beta and the task
            // Build are used by later tests.
            AddModel<AllProjects, AddProject>(AppResources.ProjectsSettings, "Alpha");
            AddModel<AllProjects, AddProject>(AppResources.ProjectsSettings, "Alpha");
            StringAssert.Contains(AppResources.ProjectNameNotUniqueException, Ui.LastShown());
            AddModel<AllProjects, AddProject>(AppResources.ProjectsSettings, "Beta");
            AddModel<AllQuests, AddQuest>(AppResources.Tasks, "Build");

            Ui.Setting(AppResources.ProjectsSettings);
            var projects = Ui.Shows<AllProjects>();
            // The lowercase search "alp" must list Alpha alone: Beta is filtered out, and the
            // capital A still matches.
            Ui.All<SearchBar>(projects).Single().Text = "alp";
            // The list may be filled later, so its items are polled until ItemsSource is an
            // IEnumerable<Project>.
            var listed = Ui.WaitFor(() => (Ui.All<ListView>(projects).Single().ItemsSource as System.Collections.Generic.IEnumerable<Project>)?.ToList());
            CollectionAssert.AreEqual(new[] { "Alpha" }, listed.Select(p => p.Name));

            // A 1000 by 800 PNG is written to the temp folder and named in TIME_PHOTO. The action
            // sheet answer picks the album option, so tapping the picture view goes through the
            // album path and Bob ends up with a Photo.
            var photo = Path.Combine(Path.GetTempPath(), "timeapp-photo.png");
            using (var bitmap = new System.Drawing.Bitmap(1000, 800)) bitmap.Save(photo, System.Drawing.Imaging.ImageFormat.Png);
            Environment.SetEnvironmentVariable("TIME_PHOTO", photo);
            PhoneHost.AnswerActionSheet = a => AppResources.AlbumActionSheetAddUser;
            var user = OpenNewUser();
            Ui.Named<Entry>(user, "name").Text = "Bob";
            // The invalid e-mail makes the first save fail with the e-mail message. The page stays
            // open, so the entry is corrected and saved again.
            Ui.Named<Entry>(user, "email").Text = "not an e-mail";
            Ui.Named<Entry>(user, "rate").Text = "40";
            user.WorkTimeModel = ModelManager<WorkTimeModel>.DefaultManager.GetItemsAsync().Result.Single();
            Ui.Tap(Ui.Named<View>(user, "picture"));
            Ui.Toolbar(user);
            StringAssert.Contains(AppResources.UserEmailException, Ui.LastShown());
            Ui.Named<Entry>(user, "email").Text = "bob@example.org";
            Ui.Toolbar(user);
            var users = ModelManager<User>.DefaultManager.GetItemsAsync().Result;
            var bob = users.Single(u => u.Name == "Bob");
            Assert.AreEqual(40, bob.Rate);
            Assert.IsNotNull(bob.Photo);
            // Ada's stored LocalPassword, set in Job1, must still validate against the plain
            // password.
            Assert.IsTrue(Hashing.ValidatePassword("Secret123!", users.Single(u => u.Name == "Ada").LocalPassword));

            // Cy is refused: the user count stays at 2 (Ada and Bob).
            var third = OpenNewUser();
            Ui.Named<Entry>(third, "name").Text = "Cy";
            Ui.Toolbar(third);
            Assert.AreEqual(2, ModelManager<User>.DefaultManager.GetItemsAsync().Result.Count);
            StringAssert.Contains(AppResources.ExtensionRequired, Ui.LastShown(), "a third user needs the unpaid extension");
        }

        /// <summary>
        /// Fills the dates, times and pause of the record page and saves with its first toolbar
        /// button; the same page is reused for the next record.
        /// </summary>
        static void EnterRecord(AddTimeRecord page, DateTime start, DateTime end, TimeSpan pause)
        {
            Ui.Named<DatePicker>(page, "startDate").Date = start.Date;
            Ui.Named<DatePicker>(page, "endDate").Date = end.Date;
            Ui.Named<TimePicker>(page, "startTime").Time = start.TimeOfDay;
            Ui.Named<TimePicker>(page, "endTime").Time = end.TimeOfDay;
            Ui.Named<TimePicker>(page, "pause").Time = pause;
            Ui.Toolbar(page);
        }

        /// <summary>
        /// Flattens the first list on the page into rows of T. A grouped ItemsSource yields groups,
        /// and each group is enumerated in turn, while plain items pass through unchanged. A null
        /// source gives no rows.
        /// </summary>
        static T[] Rows<T>(Page page) where T : class =>
            (((System.Collections.IEnumerable)Ui.All<ListView>(page).First().ItemsSource) ?? new object[0]).Cast<object>()
                .SelectMany(o => o is System.Collections.IEnumerable group ? group.Cast<object>() : new[] { o }).OfType<T>().ToArray();

        /// <summary>
        /// Polls until a row of T matches, and throws once Ui.WaitFor runs out of tries.
        /// </summary>
        static T Row<T>(Page page, Func<T, bool> which) where T : class => Ui.WaitFor(() => Rows<T>(page).FirstOrDefault(which));

        [Test]
        public void Job3_TimeRecordsAndHours()
        {
            // The filter range decides which records the lists below count; the 2024 range covers
            // the March and April records entered here.
            var defaults = CPU.DefaultManager.Default;
            defaults.Filter_Start = "2024-01-01";
            defaults.Filter_End = "2024-12-31";
            ModelManager<Default>.DefaultManager.SaveTaskAsync(defaults, false).Wait();

            // On Login, the first label leads to the project list and the last label to the task
            // list. Picking Alpha and then Build returns to Login each time; then Ada is picked
            // and the prompt gets her password.
            PickMenu(AppResources.Login);
            var login = Ui.Shows<Login>();
            Ui.Tap(Ui.All<Label>(login).First());
            Ui.Select(Ui.All<ListView>(Ui.Shows<AllProjects>()).Single(), p => ((Project)p).Name == "Alpha");
            Ui.Tap(Ui.All<Label>(Ui.Shows<Login>()).Last());
            Ui.Select(Ui.All<ListView>(Ui.Shows<AllQuests>()).Single(), q => ((Quest)q).Name == "Build");
            PhoneHost.AnswerPrompt = p => "Secret123!";
            Ui.Select(Ui.Shows<Login>().ListView, u => ((User)u).Name == "Ada");

            var add = Ui.Shows<AddTimeRecord>();
            EnterRecord(add, new DateTime(2024, 3, 4, 8, 0, 0), new DateTime(2024, 3, 4, 16, 30, 0), TimeSpan.FromMinutes(30));
            // 22:00 to 02:00 crosses midnight and is stored as two records, and the 20 minute
            // pause is split as 600 seconds on each. Together with the 4 March record that makes 3
            // records.
            EnterRecord(add, new DateTime(2024, 3, 5, 22, 0, 0), new DateTime(2024, 3, 6, 2, 0, 0), TimeSpan.FromMinutes(20));
            var records = ModelManager<TimeRecord>.DefaultManager.GetItemsAsync().Result;
            Assert.AreEqual(3, records.Count, "the night shift is split at midnight");
            Assert.AreEqual(new[] { 600.0, 600.0 }, records.Where(r => r.Start_Time.Day != 4).Select(r => r.Pause.TotalSeconds).ToArray());

            PickMenu(AppResources.WorkingTimes);
            var all = Ui.Shows<AllTimeRecords>();
            // Waits until the list has rows before they are counted.
            Row<TimeRecordModel>(all, m => true);
            Assert.AreEqual(3, Rows<TimeRecordModel>(all).Length);
            // Tapping month groups the rows by month; the March row holds all three records and
            // shows their summed net time.
            Ui.Tap(Ui.Named<Label>(all, "month"));
            var march = Row<TimeRecordModel>(all, m => m.Date.Month == 3 && m.TimeRecords.Count > 0);
            Assert.AreEqual("11:39", march.DisplayNetHours);

            PickMenu(AppResources.Projects);
            // The project and task hour lists report the same total as the March row, since every
            // record here is on Alpha and Build.
            var alpha = Row<ProjectModel>(Ui.Shows<AllProjectsHours>(), p => p.Name == "Alpha");
            Assert.AreEqual("11:39", alpha.Hours);
            // Selecting the Alpha row opens the task hours of that project.
            Ui.All<ListView>(Ui.Visible).First().SelectedItem = alpha;
            Assert.AreEqual("11:39", Row<QuestModel>(Ui.Shows<AllProjectsHoursQuests>(), q => q.Name == "Build").Hours);

            Ui.Setting(AppResources.ProjectsSettings);
            var projects = Ui.Shows<AllProjects>();
            // Calls the delete handler directly with a MenuItem carrying the project, as the
            // list's context action would; a project that has records must not be deleted.
            projects.OnDeleteClicked(new MenuItem { CommandParameter = ModelManager<Project>.DefaultManager.GetItemsAsync().Result.Single(p => p.Name == "Alpha") }, EventArgs.Empty);
            StringAssert.Contains(AppResources.DependentDelete, Ui.LastShown(), "a project with records stays");

            PickMenu(AppResources.Add);
            add = Ui.Shows<AddTimeRecord>();
            // 3 records exist, so eight more would make 11. Only 10 are stored, and the last save
            // shows the extension message.
            for (int day = 1; day <= 8; day++)
                EnterRecord(add, new DateTime(2024, 4, day, 9, 0, 0), new DateTime(2024, 4, day, 10, 0, 0), TimeSpan.Zero);
            Assert.AreEqual(10, ModelManager<TimeRecord>.DefaultManager.GetItemsAsync().Result.Count, "the 11th record needs the unpaid extension");
            StringAssert.Contains(AppResources.ExtensionRequired, Ui.LastShown());
        }

        [Test]
        public void Job4_SettingsPagesSaveWhatTheyEdit()
        {
            Ui.Setting(AppResources.Defaults);
            var defaults = Ui.Shows<DefaultValues>();
            // Waits until the entry shows the stored 1, so the page has loaded before it is
            // edited.
            Ui.WaitFor(() => Ui.Named<Entry>(defaults, "minuteInterval").Text == "1" ? defaults : null);
            Ui.Named<Entry>(defaults, "minuteInterval").Text = "5";
            // The start times page is opened after the interval is set to 5; the store read
            // afterwards must hold Minute_Interval 5.
            Ui.Tap(Ui.All<Label>(defaults).First(l => l.Text == AppResources.StartTimesDefaultValues));
            var times = Ui.Shows<DefaultValuesTimes>();
            // Waits until the first time entry has text before replacing it.
            Ui.WaitFor(() => Ui.Named<Entry>(times, "entry1").Text);
            Ui.Named<Entry>(times, "entry1").Text = "07:15";
            var stored = ModelManager<Default>.DefaultManager.GetItemsAsync().Result.Single();
            Assert.AreEqual(5, stored.Minute_Interval);
            // Start times are stored as one '#'-separated string, with entry1 first.
            StringAssert.StartsWith("07:15#", stored.Start_Times);

            Ui.Setting(AppResources.Manual);
            Ui.Shows<Manual>();
            // The manual needs a network, so only the warning is checked.
            StringAssert.Contains(AppResources.NoInternetWarning, Ui.LastShown(), "no network on the host");
            Ui.Setting(AppResources.AppInfo);
            Ui.Shows<AppInfo>();
            ((MainPage)Ui.App.MainPage).Detail = new NavigationPage(new Settings(true));
            Ui.Tap(Ui.All<Label>(Ui.Shows<Intro>()).Last(l => l.GestureRecognizers.Count > 0));
            Ui.Shows<Settings>();
        }

        [Test]
        public void PauseDefaultTimeCanBeCleared()
        {
            Ui.Setting(AppResources.Defaults);
            // Pauses are stored '#'-separated like the start times; entry2 is the second item,
            // index 1 after Split.
            Ui.Tap(Ui.All<Label>(Ui.Shows<DefaultValues>()).First(l => l.Text == AppResources.PausesDefaultValues));
            var times = Ui.Shows<DefaultValuesTimes>();
            Ui.WaitFor(() => Ui.Named<Entry>(times, "entry2").Text);
            Ui.Named<Entry>(times, "entry2").Text = "";
            var stored = ModelManager<Default>.DefaultManager.GetItemsAsync().Result.Single();
            Assert.AreEqual("", stored.Pauses.Split('#')[1], "the cleared time is not saved again");
        }

        [Test]
        public void PickedProjectShowsWhenTheRecordPageComesBack()
        {
            PickMenu(AppResources.Add);
            var add = Ui.Shows<AddTimeRecord>();
            // Focusing the project entry opens the project list; picking Beta must pop back to the
            // very same AddTimeRecord instance.
            Ui.Focus(Ui.Named<Entry>(add, "project"));
            Ui.Select(Ui.All<ListView>(Ui.Shows<AllProjects>()).Single(), p => ((Project)p).Name == "Beta");
            Assert.AreSame(add, Ui.Shows<AddTimeRecord>());
            Assert.AreEqual("Beta", Ui.Named<Entry>(add, "project").Text, "the covered page runs OnAppearing again");
        }

        [Test]
        public void SignedNetTimeUnderAnHourEndsBeforeTheStart()
        {
            PickMenu(AppResources.Add);
            var add = Ui.Shows<AddTimeRecord>();
            Ui.Named<DatePicker>(add, "startDate").Date = new DateTime(2025, 9, 1);
            Ui.Named<TimePicker>(add, "startTime").Time = TimeSpan.FromHours(8);
            // With a start of 08:00, no pause and an end of 12:00, a signed net time of -00:30
            // must move the end to 08:00 - 0:30 - 0:00 = 07:30.
            Ui.Named<TimePicker>(add, "pause").Time = TimeSpan.Zero;
            var end = Ui.Named<TimePicker>(add, "endTime");
            end.Time = TimeSpan.FromHours(12);
            var net = Ui.Named<Entry>(add, "netTime");
            // The net entry is focused first, as it would be before a user types.
            Ui.Focus(net);
            net.Text = "-00:30";
            // Polls until the end time leaves 12:00; WaitFor needs a reference type, so the
            // TimeSpan is boxed.
            Ui.WaitFor(() => end.Time == TimeSpan.FromHours(12) ? null : (object)end.Time);
            Assert.AreEqual(new TimeSpan(7, 30, 0), end.Time);
        }

        /// <summary>Test-only store that has sold everything, so that records past the free tenth can be entered.</summary>
        class PaidStore : IInAppBilling
        {
            /// <summary>
            /// Connecting succeeds, and GetPurchasesAsync reports one purchase with the product id
            /// given below.
            /// </summary>
            public Task<bool> ConnectAsync() => Task.FromResult(true);
            public Task DisconnectAsync() => Task.CompletedTask;
            public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) => null;
            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload, object verifyPurchase) => null;
            public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
                Task.FromResult<IEnumerable<InAppBillingPurchase>>(new[] { new InAppBillingPurchase { ProductId = "com.prilalor.time.iap.all" } });
        }

        [Test]
        public void WeekendDaysOfAHolidayOrIllnessAreNoDaysOff()
        {
            // The model gives 6 hours to each weekday and leaves Saturday and Sunday at zero.
            // Grace is saved and set as both User and PuppetUser, and the filter covers September
            // 2025.
            var model = new WorkTimeModel { Name = "Mon-Fri", Monday = TimeSpan.FromHours(6), Tuesday = TimeSpan.FromHours(6), Wednesday = TimeSpan.FromHours(6), Thursday = TimeSpan.FromHours(6), Friday = TimeSpan.FromHours(6) };
            ModelManager<WorkTimeModel>.DefaultManager.SaveTaskAsync(model, false).Wait();
            var grace = new User { Name = "Grace", Work_Time_Model_Id = model.Id };
            ModelManager<User>.DefaultManager.SaveTaskAsync(grace, false).Wait();
            CPU.DefaultManager.User = CPU.DefaultManager.PuppetUser = grace;
            var defaults = CPU.DefaultManager.Default;
            defaults.Filter_Start = "2025-09-01";
            defaults.Filter_End = "2025-09-30";
            ModelManager<Default>.DefaultManager.SaveTaskAsync(defaults, false).Wait();

            // The static field behind CrossInAppBilling.Current is read and replaced by reflection
            // with PaidStore, and the original value is put back in finally, so the tests after
            // this one see the unpaid store again.
            var store = typeof(CrossInAppBilling).GetField("<Current>k__BackingField", BindingFlags.NonPublic | BindingFlags.Static);
            var unpaid = store.GetValue(null);
            store.SetValue(null, new PaidStore());
            try
            {
                PickMenu(AppResources.Add);
                var add = Ui.Shows<AddTimeRecord>();
                Ui.Named<Switch>(add, "holiday").IsToggled = true;
                // Fri 5 Sep 08:00 to Mon 8 Sep 14:00 spans four days (Fri, Sat, Sun, Mon), and the
                // illness span from Fri 12 to Mon 15 does too, so 4 + 4 = 8 records for Grace are
                // awaited. Job3 left 10 records, so these go past the free limit and need
                // PaidStore.
                EnterRecord(add, new DateTime(2025, 9, 5, 8, 0, 0), new DateTime(2025, 9, 8, 14, 0, 0), TimeSpan.Zero);
                Ui.Named<Switch>(add, "illness").IsToggled = true;
                EnterRecord(add, new DateTime(2025, 9, 12, 8, 0, 0), new DateTime(2025, 9, 15, 14, 0, 0), TimeSpan.Zero);
                Ui.WaitFor(() => ModelManager<TimeRecord>.DefaultManager.GetItemsAsync().Result.Count(r => r.User_Id == grace.Id) == 8 ? "" : null);
            }
            finally
            {
                store.SetValue(null, unpaid);
            }

            PickMenu(AppResources.WorkingTimes);
            var all = Ui.Shows<AllTimeRecords>();
            // In both the month and the year view, the row holding Grace's 8 records must count 2
            // vacation days and 2 illness days: in each four-day span only Friday and Monday have
            // model hours.
            foreach (string view in new[] { "month", "year" })
            {
                Ui.Tap(Ui.Named<Label>(all, view));
                var row = Row<TimeRecordModel>(all, m => m.TimeRecords.Count == 8);
                Assert.AreEqual(new[] { 2, 2 }, new[] { row.VacationDays(), row.IllnessDays() }, view);
            }
            Ui.Tap(Ui.Named<Label>(all, "month"));
            // The complete month PDF is chosen from the action sheet; its HTML must write 2 at the
            // holiday-days position.
            PhoneHost.AnswerActionSheet = a => AppResources.CompleteMonthPdfAllTimeRecords;
            Ui.Named<ListView>(all, "listView").SelectedItem = Row<TimeRecordModel>(all, m => m.TimeRecords.Count == 8);
            StringAssert.Contains("doc.text(\"2\", xPosHolidayDays", ((HtmlWebViewSource)Ui.Named<WebView>(Ui.Shows<PdfViewer>(), "browser").Source).Html);
        }
    }
}
