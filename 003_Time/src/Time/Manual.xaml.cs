/*
 * Shows the online manual in a web view, loading its URL each time the page appears and logging an
 * analytics event when the page is built. Loading, back and forward first check connectivity
 * through InternetAvailable, which shows a warning alert when offline and stops the action.
 * Navigation events start and stop the activity indicator.
 */
using Microsoft.AppCenter.Analytics;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Manual : ContentPage
    {
        public Manual()
        {
            InitializeComponent();
            Analytics.TrackEvent("Manual Visited");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Loading here rather than in the constructor tries the page again whenever it
            // reappears.
            LoadWebpage();
        }

        void LoadWebpage()
        {
            if (!InternetAvailable()) return;

            browser.Source = Resx.AppResources.UrlManual;
        }

        bool InternetAvailable()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                ShowAlert();
                return false;
            }
            return true;
        }

        void ShowAlert()
        {
            DisplayAlert(Resx.AppResources.Warning, Resx.AppResources.NoInternetWarning, Resx.AppResources.OK);
        }

        void WebOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (!InternetAvailable()) return;

            activityIndicator.IsRunning = true;
        }

        void WebOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            activityIndicator.IsRunning = false;
        }

        void BackClicked(object sender, EventArgs e)
        {
            // Back first steps through browser history and leaves the page only when that history
            // is empty. The offline check applies only to history steps.
            if (browser.CanGoBack)
            {
                if (!InternetAvailable()) return;
                browser.GoBack();
            }
            else
            {
                Navigation.PopAsync();
            }
        }

        void ForwardClicked(object sender, EventArgs e)
        {
            // Forward does nothing when there is no forward history.
            if (browser.CanGoForward)
            {
                if (!InternetAvailable()) return;
                browser.GoForward();
            }
        }
    }
}
