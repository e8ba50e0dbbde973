/*
 * A settings page that loads the shared default record, fills its form from it, and writes each
 * edit straight back through the model manager. OnAppearing loads the record through
 * CPU.DefaultManager, then InitForm fills the controls and links the stored email to a user id.
 * Each change handler updates defaultModel and calls Save. Logo images come from a
 * platform-specific picker, are resized and kept as Base64 text. The onSelectLogoTapped flag marks
 * when the page is hidden by the picker rather than left, so that save passes false instead of
 * true.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Push;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Time.Resx;

namespace Time
{
	public partial class DefaultValues : ContentPage
	{
		ModelManager<Default> manager;
		Default defaultModel;

		ImageSource placeholderImageSource;
		byte[] imageBytes;
		/// <summary>
		/// Height passed to ResizeKeepAspect for every picked logo.
		/// </summary>
		int logoHeightPx = 180;

		/// <summary>
		/// True only while a logo pick runs, because opening the picker also fires OnDisappearing.
		/// </summary>
		bool onSelectLogoTapped = false;

		public DefaultValues()
		{
			InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

			manager = ModelManager<Default>.DefaultManager;

			Analytics.TrackEvent("DefaultValues Visited");

			// Gives the editor six lines of text; OnSizeChanged copies its height to the address
			// field, which OnAddressTextChanged limits to six lines.
			editor.Text = "\n\n\n\n\n";

			// Keeps the logo set in XAML so OnRemoveLogoTapped can restore it.
			placeholderImageSource = logo.Source;
		}

		void OnSizeChanged(object sender, EventArgs e)
		{
			address.HeightRequest = editor.Height;
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			// InitForm reads defaultModel, so the load must finish before it runs.
			await CPU.DefaultManager.LoadDefault();
			defaultModel = CPU.DefaultManager.Default;
			await InitForm();

			AppCenter.Start(typeof(Push));
		}

		protected override async void OnDisappearing()
		{
			bool autoSync = true;
			// Sync is turned off when a DefaultValuesTimes page is on the stack or the logo picker
			// is open, since the page is only covered, not left.
			foreach (var p in Navigation.NavigationStack)
				if (p.GetType().Equals(typeof(Time.DefaultValuesTimes)) || onSelectLogoTapped)
					autoSync = false;
			await Save(autoSync);

			// Reloads after saving so the shared record matches what was stored.
			await CPU.DefaultManager.LoadDefault();
		}

		async Task InitForm()
		{
			#region Time

			#region autoSync
			// The autoSync switch shows the Archived field.
			autoSync.IsToggled = defaultModel.Archived;
			#endregion

			#region Minute Interval
			minuteInterval.Text = $"{defaultModel.Minute_Interval}";
			#endregion

			#region Start and End Times
			// The colon must be escaped in a TimeSpan custom format, so 8 hours 30 minutes shows
			// as "08:30".
			string format = @"hh\:mm";
			startTime.Text = defaultModel.Start_Time != null ? defaultModel.Start_Time.Value.ToString(format) : "";
			endTime.Text = defaultModel.End_Time != null ? defaultModel.End_Time.Value.ToString(format) : "";
			pause.Text = defaultModel.Pause.ToString(format);

			restricted.IsToggled = defaultModel.Restricted;
			#endregion

			#region Round
			round.IsToggled = defaultModel.Round;
			#endregion

			#endregion


			#region Invoice

			#region Logo
			// The decoded bytes stay in imageBytes so the stream factory can build a fresh stream
			// each time the image is read.
			if (defaultModel.Logo != null)
			{
				//Logo
				imageBytes = Convert.FromBase64String(defaultModel.Logo);
				logo.Source = ImageSource.FromStream(() => new MemoryStream(imageBytes));
				removeLogo.IsVisible = true;
			}
			#endregion

			#region Address
			address.Text = defaultModel.Address;
			#endregion

			#region Currency
			currency.Text = defaultModel.Currency;
			#endregion

			#region Font
			// A null font selects the first entry. A name missing from the list gives IndexOf -1,
			// leaving no selection while the label still shows the name.
			if (defaultModel.Font == null)
			{
				picker.SelectedIndex = 0;
				pickerLabel.Text = "Courier";
			}
			else
			{
				picker.SelectedIndex = picker.Items.IndexOf(defaultModel.Font);
				pickerLabel.Text = defaultModel.Font;
			}
			#endregion

			#endregion


			#region Account

			// User ID
			await SetUserId();

			#endregion
		}

		async Task SetUserId()
		{
			// Runs only when an email was stored in app properties; the first user with that email
			// gives the id, which is saved at once.
			if (Application.Current.Properties.ContainsKey("email"))
			{
				string email = Application.Current.Properties["email"] as string;
				User user = (await ModelManager<User>.DefaultManager.itemTable
					.Where(x => x.Email == email)
					.ToListAsync())
					.FirstOrDefault();
				if (user != null && user.Id != null)
				{
					defaultModel.User_Id = user.Id;
					await Save();
				}
			}
		}

		async void OnStartTimesTapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new DefaultValuesTimes(AppResources.StartTimesDefaultValues));
		}

		async void OnEndTimesTapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new DefaultValuesTimes(AppResources.EndTimesDefaultValues));
		}

		async void OnPausesTapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new DefaultValuesTimes(AppResources.PausesDefaultValues));
		}

		async void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			Entry entry = (Entry)sender;
			
			// Skips changes from a null previous value, such as the first text set on the entry,
			// so filling the form does not save.
			if (e.OldTextValue == null)
				return;
			// After two typed digits in a time entry a colon is added, so "08" becomes "08:".
			// Deleting never adds one, since the old text must not be longer.
			if (entry.Text.Length == 2 && !entry.Text.Contains(":") && e.OldTextValue.Length <= e.NewTextValue.Length && entry != minuteInterval)
				entry.Text += ":";

			// All four fields are parsed again on any change. If one fails, for example an empty
			// minute interval, nothing is saved until every field parses.
			try
			{
				defaultModel.Minute_Interval = Int32.Parse(minuteInterval.Text);

				if (!String.IsNullOrWhiteSpace(startTime.Text))
					defaultModel.Start_Time = TimeSpan.Parse(startTime.Text);
				else
					defaultModel.Start_Time = null;

				if (!String.IsNullOrWhiteSpace(endTime.Text))
					defaultModel.End_Time = TimeSpan.Parse(endTime.Text);
				else
					defaultModel.End_Time = null;

				defaultModel.Pause = TimeSpan.Parse(pause.Text);

				await Save();
			}
			catch (Exception ee)
			{
				System.Diagnostics.Debug.WriteLine(ee);
				return;
			}
		}

		async void OnToggled(object sender, ToggledEventArgs e)
		{
			defaultModel.Restricted = e.Value;
			await Save();
		}

		async void OnRoundToggled(object sender, ToggledEventArgs e)
		{
			defaultModel.Round = e.Value;
			await Save();
		}

		async void OnSelectLogoTapped(object sender, EventArgs e)
		{
			onSelectLogoTapped = true;

			if (Device.RuntimePlatform == Device.Android)
				await OnSelectLogoTappedAndroid();

			if (Device.RuntimePlatform == Device.iOS)
				await OnSelectLogoTappedIOS();

			onSelectLogoTapped = false;
		}

		async Task OnSelectLogoTappedAndroid()
		{
			await CrossMedia.Current.Initialize();

			if (!CrossMedia.Current.IsPickPhotoSupported)
				return;

			var options = new PickMediaOptions();
			options.CompressionQuality = 100;
			options.PhotoSize = PhotoSize.Full;
			using (var file = await CrossMedia.Current.PickPhotoAsync(options))
			{
				if (file == null)
					return;

				using (var stream = file.GetStream())
				{
					await LogoCutSetSave(stream);
				}

				DependencyService.Get<IFileSystem>().DeleteTempImagesFromDisk(file.Path);
			}
		}

		async Task OnSelectLogoTappedIOS()
		{
			using (var stream = await DependencyService.Get<IPicturePicker>().GetImageStreamAsync())
			{
				if (stream == null)
					return;
				await LogoCutSetSave(stream);
			}
		}

		/// <summary>
		/// Copies the whole picked image into memory, resizes it, shows it, stores it as Base64,
		/// and then saves.
		/// </summary>
		async Task LogoCutSetSave(Stream stream)
		{
			using (var memoryStream = new MemoryStream())
			{
				stream.CopyTo(memoryStream);
				stream.Dispose();
				imageBytes = memoryStream.ToArray();
			}

			imageBytes = DependencyService.Get<IPhotoResizer>().ResizeKeepAspect(imageBytes, logoHeightPx);

			logo.Source = ImageSource.FromStream(() => new MemoryStream(imageBytes));
			removeLogo.IsVisible = true;

			defaultModel.Logo = Convert.ToBase64String(imageBytes);

			await Save();
		}

		async void OnRemoveLogoTapped(object sender, EventArgs e)
		{
			removeLogo.IsVisible = false;
			logo.Source = placeholderImageSource;
			defaultModel.Logo = null;
			await Save();
		}

		async void OnAddressTextChanged(object sender, TextChangedEventArgs e)
		{
			string addr = e.NewTextValue;
			string old = e.OldTextValue;
			// More than six lines reverts to the previous text: six newlines give seven parts.
			// Setting Text fires this handler again with the old value.
			if (addr != null)
				if (addr.Split('\n').Length > 6)
				{
					address.Text = old;
					return;
				}
			// defaultModel is null if text changes before OnAppearing has loaded it.
			if (defaultModel != null)
			{
				defaultModel.Address = addr;
				// An empty address is stored as null, but whitespace is kept.
				if (String.IsNullOrEmpty(addr))
					defaultModel.Address = null;
				await Save();
			}
		}

		async void OnCurrencyTextChanged(object sender, TextChangedEventArgs e)
		{
			defaultModel.Currency = e.NewTextValue;

			// Currency made only of whitespace is stored as null.
			if (String.IsNullOrWhiteSpace(e.NewTextValue))
				defaultModel.Currency = null;

			await Save();
		}

		async void OnAutoSyncToggled(object sender, ToggledEventArgs e)
		{
			defaultModel.Archived = e.Value;
			await Save();
		}

		async void OnAutoSyncHelpTapped(object sender, EventArgs e)
		{
			// The resource holds literal backslash-n pairs, which are turned into real line
			// breaks.
			await DisplayAlert(AppResources.Help, AppResources.AutoSyncHelpDefaultValues.Replace(@"\n", "\n"), AppResources.OK);
		}

		async void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			var selected = picker.SelectedIndex;
			// Index 0 and -1 (no selection) both store Courier.
			if (selected < 1)
				defaultModel.Font = "Courier";
			else
				defaultModel.Font = picker.Items[selected];
			pickerLabel.Text = defaultModel.Font;
			await Save();
		}

		void OnPickerLabelTapped(object sender, EventArgs e)
		{
			picker.Focus();
		}

		/// <summary>
		/// Every caller but OnDisappearing uses the default false.
		/// </summary>
		async Task Save(bool autoSync = false)
		{
			await manager.SaveTaskAsync(defaultModel, autoSync);
		}
	}
}
