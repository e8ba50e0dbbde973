/*
 * Bootstraps the app. The constructor loads the XAML resources, sets the device locale on Android
 * and iOS, and installs MainPage, which ShowSettings later casts to FlyoutPage. OnStart starts
 * reporting, then awaits ShowSettings before loading default CPU data, so the first-run settings
 * check runs first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Xamarin.Forms;

namespace Time
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            if(Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
            {
                DependencyService.Get<ILocalize>().SetLocale();
            }

            MainPage = new MainPage();
        }

        public async Task ShowSettings()
        {
            var users = await ModelManager<User>.DefaultManager.GetItemsAsync(false);

            // Either condition replaces the flyout's detail with a settings page constructed with
            // true.
            if (AreUsersMissing(users) || IsAdminMissing(users))
            {
                if (Device.RuntimePlatform == "Android")
                {
                    await Task.Delay(750);
                }

                ((FlyoutPage)MainPage).Detail = new NavigationPage(new Settings(true));
            }

        }

        private bool AreUsersMissing(ObservableCollection<User> users)
        {
            if (users.Count == 0)
            {
                return true;
            }

            return false;
        }

        private bool IsAdminMissing(ObservableCollection<User> users)
        {
            // An admin counts as missing only when no user has Admin set and no "email" key is
            // stored in the application properties.
            if (users.FirstOrDefault(x => x.Admin == true) == null && !Application.Current.Properties.ContainsKey("email"))
            {
                return true;
            }

            return false;
        }

        protected async override void OnStart()
        {
            AppCenter.Start(
                "android={android-app-secret};ios={ios-app-secret}",
                typeof(Analytics), typeof(Crashes)
            );
            
            await ShowSettings();

            // Default data is loaded only when CPU.DefaultManager has no Default yet, so later
            // starts skip it.
            if (CPU.DefaultManager.Default == null)
            {
                await CPU.DefaultManager.LoadDefault();
            }
        }

        protected async override void OnSleep()
        {
            // Only the top modal page is popped, without animation; deeper stacked modals stay
            // open.
            if (MainPage.Navigation.ModalStack.Count != 0)
            {
                await MainPage.Navigation.PopModalAsync(false);
            }
        }

        protected override void OnResume()
        {
        }
    }
}
