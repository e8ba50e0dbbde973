/*
 * A form page for creating or editing a weekly work-time model, made of a name plus seven per-day
 * durations typed as hh:mm. The constructor fills the fields from an existing model when one is
 * passed in. As the user types, the page inserts the colon, recomputes the weekly total and moves
 * focus to the next day. Saving parses every day, checks the name locally and against stored rows,
 * saves through the shared default manager and closes the page. Any failure is shown as an alert
 * instead.
 */
using NodaTime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddWorkTimeModel : ContentPage
    {
        ModelManager<WorkTimeModel> manager;
        /// <summary>
        /// Null when creating. OnSaveClicked then builds a new model; otherwise it edits this
        /// instance in place.
        /// </summary>
        WorkTimeModel workTimeModel;
        /// <summary>
        /// Ordered Monday to Sunday; OnTextChanged relies on this order and on index 6 being the
        /// last day.
        /// </summary>
        List<Entry> entries;

        public AddWorkTimeModel(WorkTimeModel existingWorkTimeModel)
        {
            InitializeComponent();

            entries = new List<Entry>() { monday, tuesday, wednesday, thursday, friday, saturday, sunday };
            weekhours.TextColor = Color.FromRgb(153, 153, 153);
            if(Device.OS == TargetPlatform.iOS)
            {
                weekhours.BackgroundColor = Color.FromHex("#EEEEEE");
            }
            NavigationPage.SetBackButtonTitle(this, "");

            manager = ModelManager<WorkTimeModel>.DefaultManager;
            initForm(existingWorkTimeModel);
            UpdateWeeklyHours();
        }

        private void UpdateWeeklyHours()
        {
            // Sums all seven days. A single unparsable field, including one emptied by OnFocused,
            // replaces the total with a format message.
            TimeSpan generalTimeSpan = TimeSpan.Zero;
            foreach (var entry in entries)
            {
                try
                {
                    generalTimeSpan += TimeSpan.Parse(entry.Text);
                }
                catch (Exception)
                {
                    weekhours.Text = Resx.AppResources.FormatAddWorkTimeModel;
                    return;
                }
            }
            // Casting TotalHours keeps totals over a day as hours, so 41 hours 30 minutes shows
            // "41:30" rather than wrapping into days.
            weekhours.Text = string.Format("{0:D2}:{1:D2}", (int)generalTimeSpan.TotalHours, generalTimeSpan.Minutes);
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            name.Focus();
        }

        private void OnNameCompleted(object sender, EventArgs e)
        {
            monday.Focus();
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // The colon is added only when the text grew, so backspacing over it doesn't bring it
            // back; typing "08" becomes "08:".
            if (entry.Text.Length == 2 && !entry.Text.Contains(":") && e.OldTextValue.Length <= e.NewTextValue.Length)
            {
                entry.Text += ":";
            }
            // Five characters means a complete hh:mm, so the total is refreshed and focus moves
            // on, or leaves the field after Sunday.
            if (entry.Text.Length == 5)
            {
                UpdateWeeklyHours();
                var pos = entries.IndexOf(entry);
                if (pos == 6)
                {
                    entry.Unfocus();
                }
                else
                {
                    entries[pos + 1].Focus();
                }

            }
        }

        private void OnFocused(object sender, FocusEventArgs e)
        {
            ((Entry)sender).Text = "";
            UpdateWeeklyHours();
        }

        private void initForm(WorkTimeModel existingWorkTimeModel)
        {
            if (existingWorkTimeModel != null)
            {
                workTimeModel = existingWorkTimeModel;
                name.Text = workTimeModel.Name;
                // The colon must be escaped in a custom TimeSpan format; eight hours renders as
                // "08:00".
                string format = "hh\\:mm";
                monday.Text = workTimeModel.Monday.ToString(format);
                tuesday.Text = workTimeModel.Tuesday.ToString(format);
                wednesday.Text = workTimeModel.Wednesday.ToString(format);
                thursday.Text = workTimeModel.Thursday.ToString(format);
                friday.Text = workTimeModel.Friday.ToString(format);
                saturday.Text = workTimeModel.Saturday.ToString(format);
                sunday.Text = workTimeModel.Sunday.ToString(format);
                Title = Resx.AppResources.Edit;
            }
        }

        async void OnSaveClicked(object sender, EventArgs e)
        {
            try
            {
                var successMessage = Resx.AppResources.SuccessEdited;
                var model = workTimeModel;
                if (model == null)
                {
                    model = new WorkTimeModel();
                    successMessage = Resx.AppResources.SuccessCreated;
                }
                model.Name = name.Text;

                try
                {
                    model.Monday = TimeSpan.Parse(monday.Text);
                    model.Tuesday = TimeSpan.Parse(tuesday.Text);
                    model.Wednesday = TimeSpan.Parse(wednesday.Text);
                    model.Thursday = TimeSpan.Parse(thursday.Text);
                    model.Friday = TimeSpan.Parse(friday.Text);
                    model.Saturday = TimeSpan.Parse(saturday.Text);
                    model.Sunday = TimeSpan.Parse(sunday.Text);
                }
                catch (Exception)
                {
                    // Any day failing to parse becomes this one exception, whose message the outer
                    // catch displays.
                    throw new WorkTimeModelFormatException();
                }

                // Runs after parsing and before saving, so a bad or duplicate name stops the save;
                // when editing, the instance already holds the new values here.
                await Validate(model);

                await manager.SaveTaskAsync(model, true);
                await DisplayAlert(Resx.AppResources.Success, successMessage, Resx.AppResources.OK);
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert(Resx.AppResources.Warning, ex.Message, Resx.AppResources.OK);
            }
        }

        async Task Validate(WorkTimeModel item)
        {
            NameValidation(item.Name);
            await NameUniqueValidation(item);
        }

        void NameValidation(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new WorkTimeModelNameException();
            }
            // Names longer than 200 characters are rejected.
            if (value.Length > 200)
            {
                throw new WorkTimeModelNameTooLongException();
            }
        }

        async Task NameUniqueValidation(WorkTimeModel item)
        {
            // The item's own Id is excluded so that saving an edit without renaming doesn't count
            // the item as its own duplicate.
            var itemsWithSameName = await manager.itemTable
                    .Where(row => row.Name == item.Name && row.Id != item.Id)
                    .ToListAsync();

            if (itemsWithSameName.Count != 0)
            {
                throw new WorkTimeModelNameNotUniqueException();
            }
        }
    }

}
