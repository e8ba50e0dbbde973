/*
 * Code-behind for an information page whose three buttons, wired through Clicked handlers in the
 * XAML, do three things: open a prefilled support email, show picture credits in an alert, or open
 * the platform's store review page. The email body is built from device and app details and
 * escaped before it is placed in a mailto URI.
 */
using System;

using Time.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;
using Microsoft.AppCenter.Analytics;

namespace Time
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class AppInfo : ContentPage
	{
		//App Store details
		const string IOSAppLink = "https://itunes.apple.com/us/app/appname/id0000000000?action=write-review";
		const string AndroidAppLink = "https://play.google.com/store/apps/details?id=com.example.time";

		//Mail details
		const string MailAddress = "support@time.example";

		public AppInfo ()
		{		
			InitializeComponent ();

			Analytics.TrackEvent ("AppInfo Visited");
		}

		void SendEmail(object sender, EventArgs e){

			try{
				// The subject is escaped so that spaces and symbols in the localized text stay
				// valid inside the mailto query.
				var subject = Uri.EscapeDataString (AppResources.SubjectAppInfo);

				Device.OpenUri(new Uri("mailto:"+MailAddress+"?subject="+subject+"&body="+EmailBody()));
			}catch{
				DisplayAlert(AppResources.Info, MailAddress, AppResources.OK);
			}
		}

		//Gets info about device and app
		string EmailBody(){
			
			string deviceModel = CrossDeviceInfo.Current.Model;
			Plugin.DeviceInfo.Abstractions.Platform devicePlatform = CrossDeviceInfo.Current.Platform;
			string deviceOSVersion = CrossDeviceInfo.Current.Version;
			
			// The fields are joined with '#' after an 'AV-' prefix, giving text then
			// AV-version#model#platform#osversion. The whole string is escaped as one value so the
			// separators survive in the body parameter.
			return Uri.EscapeDataString(AppResources.BodyAppInfo + "AV-" +Constants.AppVersion + "#" + deviceModel + "#" + devicePlatform.ToString() + "#" + deviceOSVersion);
		}

		void OpenCopyrightInfo(object sender, EventArgs e){

			DisplayAlert(AppResources.Info, AppResources.CopyrightPicturesAppInfo + "\n\n© Jan Berger - Fotolia.com\n© Lumen Works - Fotolia.com\n© Pixelhof - Fotolia.com", AppResources.OK);
		}

		void SendToAppStore(object sender, EventArgs e){

			var rateLink = AndroidAppLink;
			// Any platform other than iOS, Android included, falls back to the Play Store link.
			if (Device.RuntimePlatform == Device.iOS) {
				rateLink = IOSAppLink;
			}

			Device.OpenUri (new Uri (rateLink));
		}
	}
}
