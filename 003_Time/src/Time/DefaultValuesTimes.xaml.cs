/*
 * Edits one of three '#'-separated lists of six default times (start times, end times or pauses),
 * chosen by comparing the page title with resource strings. OnAppearing splits the chosen list
 * into the times array and fills six entries. Each later edit reparses all six entries into that
 * shared array, joins it into the matching property and saves the model.
 */
using CPU;
using System;
using System.Collections.Generic;
using Time.Model;
using Time.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultValuesTimes : ContentPage {
        ModelManager<Default> manager;
        Default defaultModel;
        List<Entry> entries;
        string[] times;

        public DefaultValuesTimes (string title) {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            manager = ModelManager<Default>.DefaultManager;
            Title = title;
            var text = AppResources.StartAddTimeRecord;
            // Labels default to the start wording, an end or pause title replaces it, and each
            // label gets its 1-based number, such as "#3".
            if (Title == AppResources.EndTimesDefaultValues)
                text = AppResources.EndAddTimeRecord;
            if (Title == AppResources.PausesDefaultValues)
                text = AppResources.PauseAddTimeRecord;
            var labels = new List<Label>() { label1, label2, label3, label4, label5, label6 };
            for (int i = 0; i < labels.Count; i++) {
                labels[i].Text = text + $" #{i + 1}";
            }
        }

        protected override async void OnAppearing () {
            base.OnAppearing();
            defaultModel = DefaultManager.Default;
            times = defaultModel.Start_Times.Split('#');
            if (Title == AppResources.EndTimesDefaultValues)
                times = defaultModel.End_Times.Split('#');          
            if (Title == AppResources.PausesDefaultValues)
                times = defaultModel.Pauses.Split('#');
            entries = new List<Entry>() { entry1, entry2, entry3, entry4, entry5, entry6 };
            for (int i = 0; i < entries.Count; i++) {
                entries[i].Text = times[i];
            }
        }

        private async void OnTextChanged (object sender, TextChangedEventArgs e) {
            var entry = (Entry)sender;
            // Changes whose previous text was null are ignored, so no parsing or saving runs for
            // them.
            if (e.OldTextValue == null)
                return;
            // After two characters without a colon, such as "08", a colon is appended only while
            // the text is growing, so deleting back to two characters does not add it again.
            if (entry.Text.Length == 2 && !entry.Text.Contains(":") && e.OldTextValue.Length <= e.NewTextValue.Length)
                entry.Text += ":";
            try {
                var format = @"hh\:mm";
                for (int i = 0; i < entries.Count; i++) {
                    if (!string.IsNullOrWhiteSpace(entries[i].Text))
                        times[i] = (TimeSpan.Parse(entries[i].Text)).ToString(format);
                    else
                        times[i] = "";
                }
                if (Title == AppResources.StartTimesDefaultValues)
                    defaultModel.Start_Times = string.Join("#", times);
                if (Title == AppResources.EndTimesDefaultValues)
                    defaultModel.End_Times = string.Join("#", times);
                if (Title == AppResources.PausesDefaultValues)
                    defaultModel.Pauses = string.Join("#", times);
                // An entry that fails to parse throws before this line, so that edit is not saved.
                await manager.SaveTaskAsync(defaultModel, false);
            } catch (Exception ex) {

            }

        }
    }
}
