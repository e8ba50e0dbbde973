/*
 * Runs the page for creating or editing one time record. The constructor without arguments
 * pre-fills the form with the current time and stored defaults, and the constructor taking a
 * record copies that record into the controls. Changing the date, time or pause pickers recomputes
 * the net time, and typing a net time works backwards to move the end date and time. Saving builds
 * the model, checks the special-day rule, and splits a span that crosses midnight into one saved
 * record per day, sharing out the pause. The timeRecord field tells edit mode from create mode,
 * and Project and Quest are public properties that are shown whenever the page appears.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Time.Resx;

using NodaTime;

using Microsoft.AppCenter.Crashes;

namespace Time
{
    public partial class AddTimeRecord : ContentPage
    {
        /// <summary>
        /// Store used to count existing records and to save them. It is assigned in InitDefaults,
        /// so both constructors must call that first.
        /// </summary>
        private ModelManager<TimeRecord> manager;
        /// <summary>
        /// Non-null only in edit mode. OnSaveClicked uses it to skip the record limit, choose the
        /// success message and pop back after saving.
        /// </summary>
        private TimeRecord timeRecord;
        public Project Project { get; set; }
        public Quest Quest { get; set; }
        /// <summary>
        /// Starts at -1. OnToggled stores the number of switches that are on, and while that is
        /// above 1 the next toggle event only decrements it. For example, with holiday on, turning
        /// illness on gives 2; switching holiday off then fires an event that drops the value to 1
        /// and returns.
        /// </summary>
        private int activeTogglers = -1;

        //-> Constructors

        public AddTimeRecord ()
		{
            // InitDefaults calls InitializeComponent, so it must run before any method that writes
            // to the pickers.
            InitDefaults();

            InitTimeFormat();
            InitTimes();
		}

        /// <summary>
        /// Skips InitTimes because InitForm overwrites every time field. InitForm is async void, so
        /// the constructor returns before the project and quest have loaded.
        /// </summary>
        public AddTimeRecord (TimeRecord existingTimeRecord)
        {
            InitDefaults();
            InitTimeFormat();

            InitForm(existingTimeRecord);
        }

        private void InitDefaults()
        {
            InitializeComponent();
            // Gives pages pushed on top of this one an empty back-button title.
            NavigationPage.SetBackButtonTitle(this, "");
            manager = ModelManager<TimeRecord>.DefaultManager;

            // The null-conditional leaves the label empty when no puppet user is set.
            puppetUser.Text = CPU.DefaultManager.PuppetUser?.Name;

            if (Device.RuntimePlatform == Device.Android)
            {
                descriptionFrame.BackgroundColor = Color.Transparent;
                descriptionFrame.BorderColor = Color.Transparent;
                descriptionFrame.Padding = new Thickness(0, 0, 0, 0);
                netTime.HorizontalOptions = LayoutOptions.Fill;
            }

            // Only a change to the Time property triggers a recompute. The same wiring repeats for
            // endTime and pause.
            startTime.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    UpdateNetTime();
                }
            };

            endTime.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    UpdateNetTime();
                }
            };

            pause.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    UpdateNetTime();
                }
            };
        }

        //-> Date updaters

        private async void OnStartDateSelected(object sender, DateChangedEventArgs e)
        {
            // Picking a start date pulls the end date to the same day, so a multi-day span
            // collapses to one day and keeps the end time of day.
            endDate.Date = startDate.Date;
            await Task.Delay(100);
            UpdateNetTime();
        }

        private void OnEndDateSelected(object sender, DateChangedEventArgs e)
        {
            UpdateNetTime();
        }

        private void UpdateNetTime()
        {
            // While the user types a net time, OnNetTimeTextChanged drives endTime. Without this
            // return, each endTime change would rewrite the text being typed.
            if (netTime.IsFocused)
            {
                return;
            }

            var start = new DateTime(startDate.Date.Year, startDate.Date.Month, startDate.Date.Day, startTime.Time.Hours, startTime.Time.Minutes, startTime.Time.Seconds);
            var end = new DateTime(endDate.Date.Year, endDate.Date.Month, endDate.Date.Day, endTime.Time.Hours, endTime.Time.Minutes, endTime.Time.Seconds);

            // Net time is end minus start minus pause, with seconds taken from the pickers. For
            // example, 08:00 to 17:30 with a 00:30 pause gives 9 hours.
            netTime.Text = CPU.DefaultManager.TimeSpanAsHHMMString((end - start) - pause.Time);
        }

        private async void OnNetTimeTextChanged(object sender, TextChangedEventArgs e)
        {
            // Only reacts to the user's typing. Text set by UpdateNetTime arrives while the field
            // is unfocused and is ignored here.
            if (!netTime.IsFocused)
            {
                return;
            }

            try
            {
                var split = e.NewTextValue.Split(':');
                var hours = int.Parse(split[0]);
                var minutes = int.Parse(split[1]);

                // The hours and minutes are made positive and the sign is read from the text
                // instead, because "-0:30" parses to hours 0 and would lose its sign. That text
                // yields minus 30 minutes.
                var ts = new TimeSpan(Math.Abs(hours), Math.Abs(minutes), 0);

                if (split[0].Trim().StartsWith("-"))
                {
                    ts = ts.Negate();
                }

                var start = new DateTime(startDate.Date.Year, startDate.Date.Month, startDate.Date.Day, startTime.Time.Hours, startTime.Time.Minutes, startTime.Time.Seconds, DateTimeKind.Local);
                // The end is start plus typed net plus pause. With start 08:00, pause 0:30 and
                // typed 8:00, the end becomes 16:30 on the start day.
                var end = start.Add(ts + pause.Time);

                // The end date is set before the end time, after a 100 ms wait.
                endDate.Date = end.Date;
                await Task.Delay(100);
                endTime.Time = end.TimeOfDay;
            }
            catch (Exception) { }
        }

        //-> Time format

        private void InitTimeFormat()
        {
            var hourMinuteFormat = "HH:mm";
            startTime.Format = hourMinuteFormat;
            endTime.Format = hourMinuteFormat;
            pause.Format = hourMinuteFormat;

            // Uses the culture's short date pattern with a four-digit year shortened, so
            // "dd.MM.yyyy" becomes "dd.MM.yy". Patterns without "yyyy" are unchanged.
            var shortDatePattern = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern.Replace("yyyy", "yy");
            startDate.Format = shortDatePattern;
            endDate.Format = shortDatePattern;
        }

        //-> Times init

        private void InitTimes()
        {
            // Collects each intermediate value as "name: value;" and is only sent if something
            // throws.
            var debug = "";

            try
            {
                // current date + 1 hour for end date
                var now = DateTime.Now;
                debug += $"now: {now};";

                // The end may fall on the next day. For example, 23:30 gives an end of 00:30 the
                // following day, which is why endDate comes from end.Date.
                var end = now.AddHours(1);
                debug += $"end: {end};";

                // start + end date
                debug += $"now.Date: {now.Date};";
                startDate.Date = now.Date;

                debug += $"end.Date: {end.Date};";
                endDate.Date = end.Date;

                // start + end time
                debug += $"now.TimeOfDay: {now.TimeOfDay};";
                debug += $"now.TimeOfDay.Hours: {now.TimeOfDay.Hours};";
                debug += $"now.TimeOfDay.Minutes: {now.TimeOfDay.Minutes};";
                debug += $"new TimeSpan(now.TimeOfDay.Hours, now.TimeOfDay.Minutes, 0): {new TimeSpan(now.TimeOfDay.Hours, now.TimeOfDay.Minutes, 0)};";
                // Seconds are dropped so the start is on a whole minute.
                startTime.Time = new TimeSpan(now.TimeOfDay.Hours, now.TimeOfDay.Minutes, 0);

                debug += $"end.TimeOfDay: {end.TimeOfDay};";
                debug += $"end.TimeOfDay.Hours: {end.TimeOfDay.Hours};";
                debug += $"end.TimeOfDay.Minutes: {end.TimeOfDay.Minutes};";
                debug += $"new TimeSpan(end.TimeOfDay.Hours, end.TimeOfDay.Minutes, 0): {new TimeSpan(end.TimeOfDay.Hours, end.TimeOfDay.Minutes, 0)};";
                endTime.Time = new TimeSpan(end.TimeOfDay.Hours, end.TimeOfDay.Minutes, 0);

                // Stored defaults, when present, replace the start and end times of day but not
                // the dates. Each time is only applied if it is set, while the pause is always
                // applied.
                var defaultVal = CPU.DefaultManager.Default;

                if (defaultVal == null)
                {
                    return;
                }

                if (defaultVal.Start_Time != null)
                {
                    debug += $"defaultVal.Start_Time: {defaultVal.Start_Time};";
                    debug += $"(TimeSpan)defaultVal.Start_Time: {(TimeSpan)defaultVal.Start_Time};";
                    startTime.Time = (TimeSpan)defaultVal.Start_Time;
                }

                if (defaultVal.End_Time != null)
                {
                    debug += $"defaultVal.End_Time: {defaultVal.End_Time};";
                    debug += $"(TimeSpan)defaultVal.End_Time: {(TimeSpan)defaultVal.End_Time};";
                    endTime.Time = (TimeSpan)defaultVal.End_Time;
                }

                debug += $"defaultVal.Pause: {defaultVal.Pause};";
                pause.Time = defaultVal.Pause;
            }
            catch (Exception e)
            {
                // The string ends with ';', so Split yields a trailing empty part, which the loop
                // stops before. Keys run "Part #0", "Part #1" and so on, after the placeholder
                // entry.
                var debugParts = debug.Split(';');
                var debugParams = new Dictionary<string, string>() { { "Placeholder", "Dictionary is never empty" } };

                for (var i = 0; i < debugParts.Length - 1; i++)
                {
                    debugParams.Add($"Part #{i}", debugParts[i]);
                }

                // The error is reported to App Center. The page keeps whatever values were set
                // before the failure.
                Crashes.TrackError(e, debugParams);
            }
        }

        //-> Edit existing TimeRecord

        private async void InitForm(TimeRecord existingTimeRecord)
        {
            // A null record leaves the form as InitDefaults and InitTimeFormat set it up.
            if (existingTimeRecord != null)
            {
                timeRecord = existingTimeRecord;

                startDate.Date = timeRecord.Start_Time.Date;
                startTime.Time = timeRecord.Start_Time.TimeOfDay;

                endDate.Date = timeRecord.End_Time.Date;
                endTime.Time = timeRecord.End_Time.TimeOfDay;

                pause.Time = timeRecord.Pause;

                if (timeRecord.Project_Id != null)
                {
                    // The loads are awaited one after another. OnAppearing may already have run,
                    // so SetProjectAndQuest is called again once both are done.
                    Project = await ModelManager<Project>.DefaultManager.GetItemAsync(timeRecord.Project_Id);
                }

                if (timeRecord.Task_Id != null)
                {
                    Quest = await ModelManager<Quest>.DefaultManager.GetItemAsync(timeRecord.Task_Id);
                }

                SetProjectAndQuest();

                description.Text = timeRecord.Description;

                holiday.IsToggled = timeRecord.Holiday;
                illness.IsToggled = timeRecord.Illness;
                feastDay.IsToggled = timeRecord.Feast_Day;

                // Only edit mode changes the page title.
                Title = AppResources.Edit;
            }
        }

        //-> Project navigation

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refreshes the labels each time the page shows, so values assigned to Project or
            // Quest while another page was on top appear on return.
            SetProjectAndQuest();
        }

        /// <summary>
        /// Only non-null values write text. Setting a property back to null leaves the old name
        /// displayed.
        /// </summary>
        private void SetProjectAndQuest()
        {
            // set data for selected project
            if (Project != null)
            {
                project.Text = Project.Name;
            }

            // set data for selected quest
            if (Quest != null)
            {
                quest.Text = Quest.Name;
            }
        }

        //-> Save logic

        private async void OnSaveClicked(object sender, EventArgs e)
        {
            // PaidFeatures validation
            // Maximum number of TimeRecords for free subscribers
            if (timeRecord == null)
            {
                // Reads at most 15 rows just to learn whether 10 or more exist. At that count, a
                // new record needs the "infiniterecords" extension, or the method returns without
                // saving or a message.
                var count = await manager.itemTable.Take(15).ToListAsync();

                if (count.Count >= 10)
                {
                    if (!await CPU.DefaultManager.ExtensionPurchased("infiniterecords"))
                    {
                        return;
                    }
                }
            }

            // Validation and saving
            try
            {
                var successMessage = AppResources.SuccessEdited;
                // In edit mode the loaded record object itself is changed and saved again.
                var model = timeRecord;

                // handle new model
                if (model == null)
                {
                    model = new TimeRecord();
                    successMessage = AppResources.SuccessCreated;
                }

                // prepare data
                var start = new DateTime(startDate.Date.Year, startDate.Date.Month, startDate.Date.Day, startTime.Time.Hours, startTime.Time.Minutes, startTime.Time.Seconds);
                var end = new DateTime(endDate.Date.Year, endDate.Date.Month, endDate.Date.Day, endTime.Time.Hours, endTime.Time.Minutes, endTime.Time.Seconds);

                model.Start_Time = start;
                model.End_Time = end;
                model.Pause = pause.Time;
                // This dereferences PuppetUser directly. Any exception here lands in the catch
                // below and is shown as a warning.
                model.User_Id = CPU.DefaultManager.PuppetUser.Id;

                // set project and quest
                if (Project != null)
                {
                    model.Project_Id = Project.Id;
                }
                if (Quest != null)
                {
                    model.Task_Id = Quest.Id;
                }

                // set timezone
                try
                {
                    // Stores the device's TZDB zone ID through NodaTime. If the lookup fails, the
                    // record is saved without a zone.
                    model.Time_Zone = DateTimeZoneProviders.Tzdb.GetSystemDefault().Id;
                }
                catch (Exception)
                {
                    model.Time_Zone = null;
                }

                model.Holiday = holiday.IsToggled;
                model.Illness = illness.IsToggled;
                model.Feast_Day = feastDay.IsToggled;

                model.Description = CleanedDescription(description.Text);

                // validate
                Validate(model);

                // save timerecords (handles splitting timerecords that overlap multiple days)
                await SplitAndSaveTimeRecord(model);

                // After creating, the page stays open for another entry. After editing, it pops
                // back.
                await DisplayAlert(AppResources.Success, successMessage, AppResources.OK);

                if (timeRecord != null)
                {
                    // back to stats
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // Validation exceptions and save failures alike are reported by their message, and
                // nothing is navigated.
                await DisplayAlert(AppResources.Warning, ex.Message, AppResources.OK);
            }
        }

        /// <summary>
        /// Returns null for blank input. Otherwise it joins the lines with spaces and cuts the text
        /// to 80 characters, so "a\r\nb" becomes "a b".
        /// </summary>
        private string CleanedDescription(string str)
        {
            if (String.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            // CRLF is folded first so that it becomes one space rather than two.
            str = str.Replace("\r\n", "\n").Replace("\n", " ");

            return str.Substring(0, Math.Min(80, str.Length));
        }

        /// <summary>
        /// Example: Mon 22:00 to Wed 02:00 with a 1 h pause gives 100800 s and numberOfDays 2. Mon
        /// 22:00–23:59:59 is 7199 s, so the pause is round(3600·7199/100800) = 257. Tue
        /// 00:00–23:59:59 is 86399 s, so the pause is 3086. Wed 00:00–02:00 gets the remaining 257,
        /// and the parts total 3600.
        /// </summary>
        private async Task SplitAndSaveTimeRecord(TimeRecord model)
        {
            // Save negative or 0 times as one task that is not split
            var isTimeSpanNegative = model.End_Time - model.Start_Time - model.Pause < TimeSpan.Zero;

            // A same-day span, or one whose net time is negative, is saved once as it is.
            if (model.Start_Time.Date == model.End_Time.Date || isTimeSpanNegative)
            {
                await manager.SaveTaskAsync(model, true);
                return;
            }

            double secondsDifference = (model.End_Time - model.Start_Time).TotalSeconds;
            double pauseSeconds = model.Pause.TotalSeconds;
            // Counts down the pause seconds still to hand out, so the last day gets the remainder
            // and rounding never changes the total.
            int pauseSecondsLastDay = (int)pauseSeconds;

            var numberOfDays = (int)(model.End_Time.Date - model.Start_Time.Date).TotalDays;
            var endTimeSpan = model.End_Time.TimeOfDay;

            for (var i = 0; i <= numberOfDays; i++)
            {
                if (i > 0)
                {
                    // Every day after the first starts at midnight.
                    model.Start_Time = model.Start_Time.Date.AddDays(1);
                }

                // Days other than the last end at 23:59:59, and the last day ends at the original
                // time of day.
                model.End_Time = model.Start_Time.Date + new TimeSpan(23, 59, 59);

                if (i == numberOfDays)
                {
                    model.End_Time = model.Start_Time.Date + endTimeSpan;
                }

                var seconds = (model.End_Time - model.Start_Time).TotalSeconds;
                var pause = (int)Math.Round(pauseSeconds * (seconds / secondsDifference));

                if (i == numberOfDays)
                {
                    pause = pauseSecondsLastDay;
                }

                pauseSecondsLastDay -= pause;

                model.Pause = TimeSpan.FromSeconds(pause);

                await manager.SaveTaskAsync(model, true);

                // If TimeRecord spans multiple days it gets saved multiple TimeRecords.
                // Setting the Id to null creates new TimeRecords instead of updating the last one in the next iteration of the loop.
                model.Id = null;
            }
        }

        //-> Validation

        private void Validate(TimeRecord item)
        {
            SpecialDayValidation(item);
        }

        private void StartBeforeEndValidation(TimeRecord item)
        {
            if (item.Start_Time >= item.End_Time)
            {
                throw new TimeRecordEndBeforeStartException();
            }
        }

        private void SpecialDayValidation(TimeRecord item)
        {
            // Each flag counts as 0 or 1, so more than one special day throws. OnToggled normally
            // keeps at most one switch on.
            if (Convert.ToInt32(item.Holiday) + Convert.ToInt32(item.Illness) + Convert.ToInt32(item.Feast_Day) > 1)
            {
                throw new TimeRecordSpecialDayException();
            }
        }

        //-> Quest and Project helpers

        private async void OnProjectFocused(object sender, FocusEventArgs e)
        {
            // The entry only serves as a tap target. Focus is dropped at once so no typing
            // happens, and the list page is pushed instead.
            Device.BeginInvokeOnMainThread(() =>
            {
                ((Entry)sender).Unfocus();
            });

            await Navigation.PushAsync(new AllProjects());
        }

        private async void OnQuestFocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ((Entry)sender).Unfocus();
            });

            await Navigation.PushAsync(new AllQuests());
        }

        //-> Special day logic

        private double CalcOpacity(bool active)
        {
            // Full opacity for enabled controls and 0.4 for disabled ones.
            return active ? 1 : 0.4;
        }

        private void OnToggled(object sender, ToggledEventArgs e)
        {
            // this bugfix prevents the age old onToggle event bug
            // more info: https://forums.xamarin.com/discussion/30391/switch-event-ontoggled-triggered-multiple-times-on-first-load
            if (activeTogglers > 1)
            {
                activeTogglers--;
                return;
            }

            // If one of the special dates are set to true, all others need to be set to false
            var activeSwitch = sender as Switch;

            // Counts how many special-day switches are on, including the one just toggled.
            var specialDateTogglers = Convert.ToInt32(holiday.IsToggled);
            specialDateTogglers += Convert.ToInt32(illness.IsToggled);
            specialDateTogglers += Convert.ToInt32(feastDay.IsToggled);

            activeTogglers = specialDateTogglers;

            // With more than one on, every switch except the sender is turned off. Each of those
            // changes fires OnToggled again, which the activeTogglers guard absorbs.
            if (specialDateTogglers > 1)
            {
                if (activeSwitch != holiday)
                {
                    holiday.IsToggled = false;
                }
                if (activeSwitch != illness)
                {
                    illness.IsToggled = false;
                }
                if (activeSwitch != feastDay)
                {
                    feastDay.IsToggled = false;
                }
            }

            // Disable all related times when special day is selected and vice versa
            var enable = !Convert.ToBoolean(specialDateTogglers);

            // enable timepicker
            startLabel.IsEnabled = enable;
            // Any special day on disables the time, project, quest, description and net-time
            // controls. With all switches off, they are enabled again.
            startTime.IsEnabled = enable;
            endLabel.IsEnabled = enable;
            endTime.IsEnabled = enable;
            pauseLabel.IsEnabled = enable;
            pause.IsEnabled = enable;
            project.IsEnabled = enable;
            quest.IsEnabled = enable;
            descriptionFrame.IsEnabled = enable;
            netTime.IsEnabled = enable;

            if (Device.RuntimePlatform == Device.Android)
            {
                description.IsEnabled = enable;
            }

            // change opacity
            var opacity = CalcOpacity(enable);
            // startLabel and endLabel keep full opacity, while pauseLabel, projectLabel and
            // questLabel fade.
            startTime.Opacity = opacity;
            endTime.Opacity = opacity;
            pauseLabel.Opacity = opacity;
            pause.Opacity = opacity;
            projectLabel.Opacity = opacity;
            project.Opacity = opacity;
            questLabel.Opacity = opacity;
            quest.Opacity = opacity;
            descriptionFrame.Opacity = opacity;
            netTime.Opacity = opacity;
        }

        //-> Time Helpers

        private void OnStartTimeHelperTapped(object sender, EventArgs e)
        {
            // The last two numbers are the top and bottom grid rows, with the bottom one excluded,
            // so each helper covers two rows starting below its own row and spans columns 0–2.
            HandleHelperTap((Label)sender, startTime, 1, 3);
        }

        private void OnEndTimeHelperTapped(object sender, EventArgs e)
        {
            HandleHelperTap((Label)sender, endTime, 2, 4);
        }

        private void OnPauseHelperTapped(object sender, EventArgs e)
        {
            HandleHelperTap((Label)sender, pause, 3, 5);
        }

        private void HandleHelperTap(Label label, MyTimePicker timePicker, int i, int j)
        {
            AnimateClick(label);

            // Tapping any helper label while the panel is open only closes it. A second tap is
            // needed to open it for another picker.
            if (HideOrShowHelper())
            {
                return;
            }

            PopulateHelper(timePicker);

            grid.Children.Add(timeHelperView, 0, 3, i, j);
        }

        // This is a no-op effect to show that the label has been tapped.
        // Without this, the user might be confused if anything happened at all.
        private void AnimateClick(Label label)
        {
            label.Opacity = 0;
            label.FadeTo(1, 500);
        }

        private bool HideOrShowHelper()
        {
            if (timeHelperView.IsVisible)
            {
                timeHelperView.IsVisible = false;

                // Removing from the end keeps the remaining indexes valid.
                for (int i = timeHelperView.Children.Count - 1; i >= 0; i--)
                {
                    timeHelperView.Children.RemoveAt(i);
                }

                // The panel is taken out of the grid so the next tap can add it at a different
                // row.
                grid.Children.Remove(timeHelperView);

                return true;
            }

            timeHelperView.IsVisible = true;
            return false;
        }

        private void PopulateHelper(MyTimePicker timeEntry)
        {
            // get default time settings from Default Model and split array into array of string
            var defaultTimes = new string[] { "08:00", "08:30", "09:00", "09:30", "10:00", "10:30" };
            // Stored defaults replace the built-in list. They are '#'-separated strings, chosen by
            // which picker is passed, and an empty entry such as the one after a trailing '#' is
            // skipped below.
            var model = CPU.DefaultManager.Default;
            if (model != null)
            {
                defaultTimes = model.Start_Times.Split('#');
                if (timeEntry == endTime)
                {
                    defaultTimes = model.End_Times.Split('#');
                }
                if (timeEntry == pause)
                {
                    defaultTimes = model.Pauses.Split('#');
                }
            }

            // Labels fill three columns of row 0 and then row 1. y never goes above 1.
            var x = 0;
            var y = 0;
            foreach (var defaultTime in defaultTimes)
            {
                if (string.IsNullOrWhiteSpace(defaultTime))
                    continue;
                if (x == 3)
                {
                    x = 0;
                    y = 1;
                }

                var button = new Label
                {
                    Text = defaultTime,
                    TextColor = (Color)Application.Current.Resources["modelCreationText"],
                    BackgroundColor = (Color)Application.Current.Resources["modelCreationBackground"],
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // add the tap handler for the button
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    // Each handler captures its own defaultTime and button, because foreach makes
                    // a fresh variable on every pass.
                    OnLabelClicked(defaultTime, button, timeEntry);
                };
                button.GestureRecognizers.Add(tapGestureRecognizer);

                timeHelperView.Children.Add(button, x, y);

                x++;
            }
        }

        private void OnLabelClicked(string defaultTime, Label button, MyTimePicker timeEntry)
        {
            // remove focus from netTime update
            netTime.Unfocus();

            // The picked time replaces the hours and minutes but keeps the picker's existing
            // seconds. Unfocusing netTime first makes sure UpdateNetTime is not skipped.
            var seconds = timeEntry.Time.Seconds;
            timeEntry.Time = TimeSpan.Parse(defaultTime);
            timeEntry.Time = new TimeSpan(timeEntry.Time.Hours, timeEntry.Time.Minutes, seconds);

            // The panel is open at this point, so this call closes and clears it.
            HideOrShowHelper();
        }
    }
}
