// Start command of the stand-in host: starts the Time app and reports what the user would see.
using System;
using System.Threading;
using Xamarin.Forms;

namespace TimeHost
{
    static class Program
    {
        static int Main()
        {
            var app = PhoneHost.Start();
            Thread.Sleep(1500); // the app waits 750 ms on Android before it shows the settings
            var page = PhoneHost.VisiblePage(app);
            Console.WriteLine("Time app started on " + Device.RuntimePlatform + "; data in " + Microsoft.WindowsAzure.MobileServices.MobileServiceClient.DefaultDatabasePath);
            Console.WriteLine("Detail: " + ((FlyoutPage)app.MainPage).Detail.Navigation.NavigationStack[0].GetType().Name);
            Console.WriteLine("On screen: " + page.GetType().Name + " \"" + page.Title + "\"");
            foreach (string shown in PhoneHost.Shown)
                Console.WriteLine("Shown: " + shown);
            return 0;
        }
    }
}
