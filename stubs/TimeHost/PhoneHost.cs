// Stand-in for the phone platform (Xamarin.Forms' Android renderers and the app's Android project):
// it reports the platform "Android", runs timers and main-thread calls, registers the
// DependencyService implementations the app asks for, answers alerts, prompts and action sheets,
// tells pages when they appear and disappear, and starts the app. It draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TimeHost
{
    public static class PhoneHost
    {
        /// <summary>Alerts, prompts and action sheets shown so far (title: message).</summary>
        public static readonly List<string> Shown = new List<string>();

        /// <summary>Answer to an alert with two buttons (true: accept).</summary>
        public static Func<AlertArguments, bool> AnswerAlert = a => false;
        /// <summary>Text typed into a prompt (null: cancel).</summary>
        public static Func<PromptArguments, string> AnswerPrompt = a => null;
        /// <summary>Button picked in an action sheet.</summary>
        public static Func<ActionSheetArguments, string> AnswerActionSheet = a => a.Cancel;

        static bool initialized;

        public static void Init()
        {
            if (initialized)
                return;
            initialized = true;
            Device.PlatformServices = new HostPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new HostDeviceInfo();
            DependencyService.Register<HostSystemResources>();
            DependencyService.Register<HostProperties>();
            DependencyService.Register<HostServices>();
            DependencyService.Register<HostPhotoResizer>();

            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(PhoneHost), Page.AlertSignalName, (page, a) =>
            {
                Log(a.Title, a.Message);
                a.SetResult(a.Accept != null && AnswerAlert(a));
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(typeof(PhoneHost), Page.PromptSignalName, (page, a) =>
            {
                Log(a.Title, a.Message);
                a.SetResult(AnswerPrompt(a));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(PhoneHost), Page.ActionSheetSignalName, (page, a) =>
            {
                Log(a.Title, string.Join(" | ", a.Buttons ?? Enumerable.Empty<string>()));
                a.SetResult(AnswerActionSheet(a));
            });
        }

        static void Log(string title, string message)
        {
            lock (Shown)
                Shown.Add(title + ": " + message);
        }

        /// <summary>Creates the app as the platform does, shows its main page and sends it OnStart.</summary>
        public static Time.App Start()
        {
            Init();
            var app = new Time.App();
            Application.Current = app;
            app.ModalPushing += (s, e) => (VisiblePage(app) as IPageController)?.SendDisappearing();
            app.ModalPushed += (s, e) => Appear(e.Modal);
            app.ModalPopped += (s, e) => Appear(VisiblePage(app));
            Watch(app.MainPage);
            Appear(app.MainPage);
            app.SendStart();
            return app;
        }

        /// <summary>The page the user sees: the top modal page, else the current page of the detail.</summary>
        public static Page VisiblePage(Application app)
        {
            var modal = app.MainPage.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
                return modal;
            Page page = app.MainPage;
            if (page is FlyoutPage flyout)
                page = flyout.Detail;
            if (page is NavigationPage navigation)
                page = navigation.CurrentPage;
            return page;
        }

        // The platform sends Appearing to a page when it comes on screen.
        static void Watch(Page page)
        {
            if (page is FlyoutPage flyout)
            {
                Watch(flyout.Detail);
                flyout.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(FlyoutPage.Detail))
                    {
                        Watch(flyout.Detail);
                        Appear(flyout.Detail);
                    }
                };
            }
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (s, e) => { (navigation.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault() as IPageController)?.SendDisappearing(); Appear(e.Page); };
                navigation.Popped += (s, e) => { ((IPageController)e.Page).SendDisappearing(); Appear(navigation.CurrentPage); };
            }
        }

        static readonly PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty(nameof(VisualElement.IsPlatformEnabled));

        // A page on screen has its renderer: its alerts are shown at once, not kept for later.
        static void Appear(Page page)
        {
            if (page is FlyoutPage flyout)
            {
                PlatformEnabled.SetValue(flyout, true);
                PlatformEnabled.SetValue(flyout.Flyout, true);
                ((IPageController)flyout.Flyout).SendAppearing();
                Appear(flyout.Detail);
                return;
            }
            if (page is NavigationPage navigation)
                page = navigation.CurrentPage;
            for (Element shown = page; shown is Page; shown = shown.Parent)
                PlatformEnabled.SetValue(shown, true);
            if (page != null)
                HostWebView.Watch(page);
            page?.Dispatcher.BeginInvokeOnMainThread(() => ((IPageController)page).SendAppearing());
        }
    }

    class HostPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light; Android reports Dark when the system's night mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Runs the action at once on the calling thread, so a call from a timer or a Task.Run
        /// thread runs there, and IsInvokeRequired is false on every thread; Android's platform
        /// services post the action to the UI thread's looper to run later and report true off that
        /// thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();
        public Ticker CreateTicker() => new HostTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public string GetMD5Hash(string input) => GetHash(input);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Every view measures 100 by 20 whatever the constraints; Android measures the native
        /// view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        /// <summary>
        /// Gives a null stream without fetching anything; Android downloads the address.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);
        public void QuitApplication() { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // The callback runs on a thread-pool thread and the timer is disposed once it returns
            // false; on Android the callback runs on the main thread.
            timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
        }
    }

    class HostTicker : Ticker
    {
        Timer timer;
        /// <summary>
        /// Signals every 16 ms from a thread-pool timer; Android's ticker follows the display's
        /// frames through a ValueAnimator.
        /// </summary>
        protected override void EnableTimer() => timer = new Timer(_ => SendSignals(), null, 16, 16);
        protected override void DisableTimer() => timer?.Dispose();
    }

    class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey, Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                resources[key] = new Style(typeof(Label));
            return resources;
        }
    }

    /// <summary>Application.Properties, kept in a file beside the database as the platform keeps them.</summary>
    class HostProperties : IDeserializer
    {
        static string FilePath => Path.Combine(Microsoft.WindowsAzure.MobileServices.MobileServiceClient.DefaultDatabasePath, "PropertyStore.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = File.Exists(FilePath)
                ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                : new Dictionary<string, object>();
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }
}
