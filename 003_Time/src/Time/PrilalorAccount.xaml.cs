/*
 * Lets the user either sign in to a cloud account or create one, switching between the two modes
 * by toggling which of the name entry and status label is visible. The constructor starts in
 * sign-in mode when credentials were stored earlier, and OnChangeTapped flips the mode.
 * OnSignUpInTapped checks that the app version matches the server, then chooses a branch by status
 * visibility. Sign-in logs in through the client's custom provider, stores the credentials decoded
 * from the token and syncs. Sign-up validates the input, posts to the account table for a token,
 * saves User as owner, and push/pulls under a temporary current user before storing the same
 * credentials.
 */
using System;
using System.Collections.Generic;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text;
using System.Net.Http.Headers;
using Time.Resx;
using Microsoft.AppCenter.Analytics;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;

namespace Time
{
    public partial class PrilalorAccount : ContentPage
    {
        /// <summary>
        /// Shared default manager, used here for the version check, its client's login and current
        /// user, saving, syncing and token decoding.
        /// </summary>
        private ModelManager<User> manager;
        /// <summary>
        /// Shown by SetUser whenever the page appears; the sign-up branch reads User.Admin and
        /// writes User.Email, so it needs a non-null User.
        /// </summary>
        public User User { get; set; }

        public PrilalorAccount()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, ""); //BackButtonTitle="" need for iphone and others

            manager = ModelManager<User>.DefaultManager;

            // A stored email means an earlier sign-in or sign-up saved credentials, so the page
            // opens in sign-in mode.
            if (Application.Current.Properties.ContainsKey("email"))
            {
                SetSignIn();
            }

            //Tracking
            Analytics.TrackEvent("PrilalorAccount Visited");
        }

        /// <summary>
        /// Puts the page in sign-in mode; status.IsVisible becoming true is what OnSignUpInTapped
        /// later reads to choose the sign-in branch.
        /// </summary>
        private void SetSignIn()
        {
            name.IsVisible = false;
            status.IsVisible = true;

            if (Application.Current.Properties.ContainsKey("email"))
            {
                status.Text = AppResources.ConnectedToCloudPrilalorAccount;
                email.Text = Application.Current.Properties["email"] as String;
            }
            else
            {
                status.Text = "";
                email.Text = "";
            }
            if (Application.Current.Properties.ContainsKey("password"))
            {
                // Only a placeholder is shown, never the stored password value.
                password.Text = Constants.PasswordPlaceholder;
            }
            else
            {
                password.Text = "";
            }

            signUp.Text = AppResources.SignInPrilalorAccount;
            change.Text = AppResources.IWantSignUpPrilalorAccount;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so returning from AllUsers refreshes name and email from
            // User.
            SetUser();
        }

        private void SetUser()
        {
            if (User != null)
            {
                name.Text = User.Name;
                email.Text = User.Email;
            }
        }

        private async void OnNameFocused(object sender, FocusEventArgs e)
        {
            // The name entry is not typed into: focusing it drops focus and opens the AllUsers
            // list instead.
            Device.BeginInvokeOnMainThread(() => ((Entry)sender).Unfocus());

            await Navigation.PushAsync(new AllUsers());
        }

        private async void OnSignUpInTapped(object sender, EventArgs e)
        {
            AnimateClick(signUp);

            // SpinnerSpin(true) also hides the sign-up button, so it can't be tapped again until
            // the spinner is stopped.
            SpinnerSpin(true);

            //VersionCHeck
            if (!await manager.ClientAppVersionMatchesServer())
            {
                SpinnerSpin(false);
                return;
            }

            // Null entry texts become empty so that ToLower and the JSON payload never see null.
            if (name.Text == null)
            {
                name.Text = "";
            }
            if (email.Text == null)
            {
                email.Text = "";
            }
            if (password.Text == null)
            {
                password.Text = "";
            }
            // Lowercased so login and the uniqueness check use the same form that sign-up stores
            // in User.Email.
            email.Text = email.Text.ToLower();

            //SIGIN
            if (status.IsVisible)
            {                
                try
                {
                     string payload = CreateJson();

                    // The payload from CreateJson carries name, email and the entered password
                    // under password_digest.
                    MobileServiceUser serviceUser = await manager.client.LoginAsync("custom", JObject.Parse(payload));

                    CPU.DefaultManager.ServiceUser = serviceUser;

                    string authenticationToken = serviceUser.MobileServiceAuthenticationToken;

                    // Stores the email and password decoded from the token, not the raw entry
                    // text.
                    await SaveEmailPassword(authenticationToken);

                    await manager.SyncAsync();

                    SetSignIn();

                    //reloadMainPage
                    ((MainPage)((App)Application.Current).MainPage).Detail = new NavigationPage(new Login());

                }
                catch (MobileServiceInvalidOperationException exception)
                {
					string errorMessage = exception.Message;
					// A 401 gets a localized unauthorized message; any other status shows the
					// exception's own message.
					if ((int)exception.Response.StatusCode == 401)
					{
						errorMessage = AppResources.UnauthorizedPrilalorAccount;
					}
                    await DisplayAlert(AppResources.Warning, errorMessage, AppResources.OK);
                }
				catch (Exception exception)
				{
					await DisplayAlert(AppResources.Warning, exception.Message, AppResources.OK);
				}
            }

            //SIGNUP
            else
            {
                try
                {
					// Checks run in order: name, admin rights, email format, email uniqueness,
					// then password; the first failure throws and its message is shown in the
					// alert.
					AddUser.NameValidation(name.Text);
					if (!User.Admin)
					{
						throw new Exception(AppResources.NoAdminPrilalorAccount);
					}
                    AddUser.EmailValidation(email.Text);
                    User.Email = email.Text.ToLower();
                    await AddUser.EmailUniqueValidation(User);
                    AddUser.PasswordValidation(password.Text);

                    // Throws on a duplicate email or another server error, so nothing below runs
                    // in that case.
                    string authenticationToken = await PostRequest();
					
                    User.Owner = true; //always true

                    await manager.SaveTaskAsync(User, false);

                    //Login to CloudUser (to get for allowed Actions is currentuser needed for cloudsync services)
                    manager.client.CurrentUser = new MobileServiceUser(User.Email);
                    manager.client.CurrentUser.MobileServiceAuthenticationToken = authenticationToken;
                    CPU.DefaultManager.ServiceUser = manager.client.CurrentUser;

                    //push and pull to get the other users with the userid lookup
                    await manager.PushPullAsync(true);

                    //and after that logout to let the user login without store the login user in the database
                    manager.client.CurrentUser = null;
                    CPU.DefaultManager.ServiceUser = null;
					
                    await SaveEmailPassword(authenticationToken);

                    SetSignIn();

                    Analytics.TrackEvent("Sign Up Success", new Dictionary<string, string> { { "AcquisitionDetails", CPU.DefaultManager.InstallOrigin() } });
                }
				catch (Exception exception)
				{
					await DisplayAlert(AppResources.Warning, exception.Message, AppResources.OK);
				}
            }

            SpinnerSpin(false);
        }

        /// <summary>
        /// Spinner and sign-up button are always in opposite visibility states.
        /// </summary>
        private void SpinnerSpin(bool isSpinning)
        {
            spinner.IsVisible = isSpinning;
            spinner.IsRunning = isSpinning;
            signUp.IsVisible = !isSpinning;
        }

        /// <summary>
        /// Shared by the sign-in payload and the sign-up request body; after the null checks above,
        /// every value is a string, possibly empty.
        /// </summary>
        private string CreateJson()
        {
            Dictionary<string, string> payloadDictionary = new Dictionary<string, string>()
            {
                { "name" , name.Text },
                { "email" , email.Text },
                { "password_digest" , password.Text },
            };
            string payload = JsonConvert.SerializeObject(payloadDictionary);
            return payload;
        }

        private async Task SaveEmailPassword(string authenticationToken)
        {
            // The decoded token must contain "ema" and "pwd", otherwise the dictionary indexer
            // throws and the caller's catch shows the error.
            Dictionary<string, string> tokenDictionary = manager.DecodeToken(authenticationToken);

            Application.Current.Properties["email"] = tokenDictionary["ema"];
            Application.Current.Properties["password"] = tokenDictionary["pwd"];
            // Persists the properties so the constructor finds "email" on the next launch.
            await Application.Current.SavePropertiesAsync();
        }

        private async Task<string> PostRequest()
        {
            using (HttpClient client = new HttpClient())
            {
                // Sends the API version header expected by the mobile app backend, since this
                // request bypasses the client.
                client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

                StringContent stringContent = new StringContent(CreateJson(), Encoding.UTF8, "application/json");

                using (HttpResponseMessage response = await client.PostAsync(Constants.ApplicationURL() + "/tables/account", stringContent))
                {
                    string content = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode == false)
                    {
                        // A body of exactly "email" marks a duplicate address; every other failure
                        // becomes a generic error.
                        if (content == "email")
                        {
                            throw new Exception(AppResources.UserEmailNotUniqueException);
                        }

                        throw new Exception("General Error.");
                    }

                    // A successful body is a JSON object whose authenticationToken field is
                    // returned.
                    var dataObjects = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(content);
                    return dataObjects["authenticationToken"];
                }
            }
        }

        private void OnChangeTapped(object sender, EventArgs e)
        {
            AnimateClick(change);

            // A visible name entry means the page is in sign-up mode, so the tap switches to
            // sign-in; otherwise it switches to sign-up and clears all three fields.
            if (name.IsVisible == true) //set label sign in
            {
                SetSignIn();
            }
            else // set label signup
            {
                status.IsVisible = false;
                name.IsVisible = true;

                signUp.Text = AppResources.SignUpPrilalorAccount;
                change.Text = AppResources.AlreadySignedUpPrilalorAccount;
                name.Text = "";
                email.Text = "";
                password.Text = "";
            }

        }

        private async void OnMoreInfoTapped(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            AnimateClick(label);

            await Navigation.PushAsync(new PrilalorAccountInfo());
        }

        private void OnSyncResetTapped(object sender, EventArgs e)
        {
			Label label = (Label)sender;
			AnimateClick(label);
        }

        /// <summary>
        /// Drops opacity to 0 and fades back to 1 over 500 ms; the fade isn't awaited, so the
        /// caller continues at once.
        /// </summary>
        private void AnimateClick(Label label)
        {
            label.Opacity = 0;
            label.FadeTo(1, 500);
        }
    }
}
