/*
 * Users are loaded each time the page appears, with archived ones left out and the rest sorted by
 * name. Choosing one runs SignIn, which sets the shared CPU.DefaultManager users and then pushes
 * AddTimeRecord carrying the current Project and Quest. The two labels open AllProjects and
 * AllQuests on tap, and the Project and Quest setters keep each label's text in step with its
 * value.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Time.Resx;
using Xamarin.Forms;

namespace Time
{
    /// <summary>
    /// First page of the detail: pick a user (checked against the local password), optionally a
    /// project and task for the next time record. An admin picks another user without a password
    /// to record for that user (the puppet user).
    /// </summary>
    public class Login : ContentPage
    {
        readonly Label projectLabel = new Label { Padding = 10 };
        readonly Label questLabel = new Label { Padding = 10 };
        Project project;
        Quest quest;

        public Login()
        {
            Title = AppResources.Login;
            NavigationPage.SetBackButtonTitle(this, "");
            ListView = new ListView { ItemTemplate = new DataTemplate(typeof(TextCell)) };
            ListView.ItemTemplate.SetBinding(TextCell.TextProperty, "Name");
            ListView.ItemSelected += OnUserSelected;
            // These go through the setters, not the fields, so that both labels start with the
            // default texts for a null value.
            Project = null;
            Quest = null;
            AddTap(projectLabel, () => new AllProjects());
            AddTap(questLabel, () => new AllQuests());
            Content = new StackLayout { Children = { ListView, projectLabel, questLabel } };
        }

        public ListView ListView { get; }

        public Project Project
        {
            get => project;
            set { project = value; projectLabel.Text = AppResources.ProjectAddTimeRecord + ": " + (value?.Name ?? AppResources.DefaultProjectAddTimeRecord); }
        }

        public Quest Quest
        {
            get => quest;
            set { quest = value; questLabel.Text = AppResources.QuestAddTimeRecord + ": " + (value?.Name ?? AppResources.DefaultQuestAddTimeRecord); }
        }

        void AddTap(Label label, Func<Page> page)
        {
            var tap = new TapGestureRecognizer();
            // page is a factory, so each tap pushes a newly built page.
            tap.Tapped += async (s, e) => await Navigation.PushAsync(page());
            label.GestureRecognizers.Add(tap);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            var users = await ModelManager<User>.DefaultManager.GetItemsAsync(false);
            // A null result from the manager leaves ItemsSource null, so the list shows no users.
            ListView.ItemsSource = users?.Where(u => !u.Archived).OrderBy(u => u.Name).ToList();
        }

        async void OnUserSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (!(e.SelectedItem is User user))
                return;
            // Clearing the selection lets the same user be picked again. The clear raises
            // ItemSelected with a null item, which the type check above turns away.
            ListView.SelectedItem = null;
            await SignIn(user);
        }

        public async Task<bool> SignIn(User user)
        {
            var current = CPU.DefaultManager.User;
            // An admin choosing someone else changes only PuppetUser, with no password asked, and
            // stays User. Choosing oneself, or any choice by a non-admin or with nobody signed in,
            // goes through the password check and sets both users.
            if (current != null && current.Admin && current.Id != user.Id)
            {
                CPU.DefaultManager.PuppetUser = user;
            }
            else if (await PasswordMatches(user))
            {
                CPU.DefaultManager.User = user;
                CPU.DefaultManager.PuppetUser = user;
            }
            else
            {
                await DisplayAlert(AppResources.Warning, AppResources.WrongPasswordLogin, AppResources.OK);
                return false;
            }
            await Navigation.PushAsync(new AddTimeRecord { Project = project, Quest = quest });
            return true;
        }

        async Task<bool> PasswordMatches(User user)
        {
            // A user with no local password signs in without a prompt.
            if (string.IsNullOrEmpty(user.LocalPassword))
                return true;
            string password = await DisplayPromptAsync(AppResources.Login, AppResources.PasswordLogin, AppResources.OK, AppResources.CancelButtonLogin);
            // Cancelling the prompt gives null, which counts as a wrong password.
            return password != null && Hashing.ValidatePassword(password, user.LocalPassword);
        }
    }
}
