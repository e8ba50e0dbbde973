/*
 * Runs a Xamarin.Forms page that creates a new user or edits the one passed to the constructor.
 * InitForm copies an existing user into the form controls; a null user leaves the form blank and
 * puts the page in create mode. OnSaveClicked runs a multi-user purchase check for new users, then
 * copies the controls into the model, validates it, hashes a changed password and saves it before
 * leaving the page. Photos come from the album or camera through FetchPhoto and SetPicture and are
 * held as resized bytes until save stores them as Base64.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;

namespace Time
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddUser : ContentPage
    {
        /// <summary>
        /// Shown in the password entry instead of the stored hash; if the entry still holds this
        /// text at save time, the existing password is kept.
        /// </summary>
        string passwordPlaceholder;
        ModelManager<User> manager;
        /// <summary>
        /// Null means create mode; only InitForm assigns it, from a non-null existing user.
        /// </summary>
        User user;
        /// <summary>
        /// Photo bytes, either decoded from the stored Base64 photo or produced by SetPicture; save
        /// encodes them back to Base64.
        /// </summary>
        byte[] imageBytes;

        /// <summary>
        /// Public setter, so another page can assign it; OnAppearing then shows the new model's
        /// name in the form.
        /// </summary>
        public WorkTimeModel WorkTimeModel { get; set; }

        public AddUser(User existingUser)
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                rate.Keyboard = Keyboard.Default;
            }

            NavigationPage.SetBackButtonTitle(this, "");

            passwordPlaceholder = Constants.PasswordPlaceholder;
            manager = ModelManager<User>.DefaultManager;

            // InitForm is async void, so the constructor returns before the work time model has
            // loaded; InitForm fills the label itself once the load finishes.
            this.InitForm(existingUser);
        }

        async void InitForm(User existingUser)
        {
            if (existingUser != null)
            {
                user = existingUser;

                name.Text = user.Name;

                if (user.Work_Time_Model_Id != null)
                {
                    // The label is set by SetWorkTimeModel only after this await completes, so the
                    // field may be briefly blank.
                    this.WorkTimeModel = await ModelManager<WorkTimeModel>.DefaultManager.GetItemAsync(user.Work_Time_Model_Id);
                }

                this.SetWorkTimeModel();

                if (user.LocalPassword != null)
                {
                    localPassword.Text = passwordPlaceholder;
                }

                admin.IsToggled = user.Admin;
                // An owner's admin switch is locked so the owner cannot lose admin rights here.
                admin.IsEnabled = !user.Owner;
                // Formats with two decimals, e.g. 12.5 becomes "12.50".
                rate.Text = user.Rate.ToString("0.00");
                email.Text = user.Email;

                if (user.Photo != null)
                {
                    imageBytes = Convert.FromBase64String(user.Photo);
                    picture.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
                }

                Title = Resx.AppResources.Edit;

                // If a signed-in user exists and is not admin, the work time model, admin and rate
                // fields are locked; with no signed-in user they stay editable.
                if (CPU.DefaultManager.User != null && !CPU.DefaultManager.User.Admin)
                {
                    workTimeModel.IsEnabled = false;
                    admin.IsEnabled = false;
                    rate.IsEnabled = false;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            this.SetWorkTimeModel();
        }

        void SetWorkTimeModel()
        {
            if (this.WorkTimeModel != null)
            {
                workTimeModel.Text = this.WorkTimeModel.Name;
            }
        }

        async void OnSaveClicked(object sender, EventArgs e)
        {
            if (user == null)
            {
                // Having two or more users already means adding another requires the "multiuser"
                // extension; without it the method returns silently, with no message.
                bool shouldBeBilledForMore = ((await manager.GetItemsAsync(false)).Count >= 2);

                if (shouldBeBilledForMore)
                {
                    bool multiuserPurchased = await CPU.DefaultManager.ExtensionPurchased("multiuser");

                    shouldBeBilledForMore = !multiuserPurchased;
                }

                if (shouldBeBilledForMore)
                {
                    return;
                }
            }

            try
            {
                var successMessage = Resx.AppResources.SuccessEdited;
                // Only index 0 (the local password) is read, by HashPasswords.
                var shouldKeepPassword = new bool[] { true, true };
                var model = user;

                if (model == null)
                {
                    model = new User();
                    successMessage = Resx.AppResources.SuccessCreated;
                }

                model.Name = name.Text;

                if (this.WorkTimeModel != null)
                {
                    model.Work_Time_Model_Id = this.WorkTimeModel.Id;
                }

                // Turning "" into null lets a cleared entry remove the password, since null
                // differs from the placeholder and HashPasswords skips null.
                if (localPassword.Text == "")
                {
                    localPassword.Text = null;
                }

                // An untouched placeholder keeps the stored hash; any other text, including null,
                // replaces it and is marked for hashing.
                if (localPassword.Text != passwordPlaceholder)
                {
                    model.LocalPassword = localPassword.Text;
                    shouldKeepPassword[0] = false;
                }

                model.Admin = admin.IsToggled;

                double rateValue;
                // A failed parse leaves rateValue at 0, and Math.Abs turns e.g. -5 into 5, so the
                // stored rate is never negative.
                double.TryParse(this.rate.Text, out rateValue);
                model.Rate = Math.Abs(rateValue);

                if (email.Text == "")
                {
                    email.Text = null;
                }

                model.Email = email.Text;

                if (model.Email != null)
                {
                    // Lowercasing before validation makes the uniqueness check compare emails
                    // without regard to case.
                    model.Email = model.Email.ToLower();
                }

                if (imageBytes != null)
                {
                    model.Photo = Convert.ToBase64String(imageBytes);
                }

				// Validate throws on the first failure, which the catch below shows as an alert,
				// so nothing is hashed or saved.
				await Validate(model);
                model = HashPasswords(model, shouldKeepPassword);
				await manager.SaveTaskAsync(model, true);

				// Takes the most recently updated user as the one just saved; if nobody is signed
				// in and that user is admin, it becomes both the current and the puppet user.
				User newestUser = (await manager.GetItemsAsync(false)).OrderByDescending(x => x.Updated_At).ToList().FirstOrDefault();

				if (CPU.DefaultManager.User == null && newestUser.Admin)
				{
					CPU.DefaultManager.User = newestUser;
					CPU.DefaultManager.PuppetUser = newestUser;
				}


                await DisplayAlert(Resx.AppResources.Success, successMessage, Resx.AppResources.OK);
                picture.Source = null;
                // Must run before PopAsync, because it looks up the page beneath this one in the
                // navigation stack.
                await AndroidReload();
				await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert(Resx.AppResources.Warning, ex.Message, Resx.AppResources.OK);
            }
        }

        //This code is specially written so User list on Android device would reflect the changes
        async Task AndroidReload()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Assumes the page directly below this one is AllUsers; otherwise the cast yields
                // null.
                AllUsers allUsers = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] as AllUsers;
                await allUsers.AndroidReload();
            }
        }

        async void OnFocused(object sender, FocusEventArgs e)
        {
            // Unfocusing makes the entry act as a button: it never takes typed input and instead
            // opens the work time model list.
            Device.BeginInvokeOnMainThread(() => { ((Entry)sender).Unfocus(); });

            await Navigation.PushAsync(new AllWorkTimeModels());
        }

        async void OnTapped(object sender, EventArgs e)
        {
            await ShowActionSheet();
        }

        async Task ShowActionSheet()
        {
            // The action sheet returns the chosen button's text, which is compared with the
            // resource strings; cancel or dismissal matches neither and does nothing.
            string action = await DisplayActionSheet(Resx.AppResources.QuestionActionSheetAddUser, Resx.AppResources.CancelActionSheetAddUser, null, Resx.AppResources.AlbumActionSheetAddUser, Resx.AppResources.CameraActionSheetAddUser);

            if (action == Resx.AppResources.AlbumActionSheetAddUser)
            {
                await FetchPhoto("album");
            }
            if (action == Resx.AppResources.CameraActionSheetAddUser)
            {
                await FetchPhoto("camera");
            }
        }

        /// <summary>
        /// Returns without a message when the chosen source is unsupported or the user cancels,
        /// which leaves file null.
        /// </summary>
        async Task FetchPhoto(string selection)
        {
            await CrossMedia.Current.Initialize();

            if (selection == "album" && !CrossMedia.Current.IsPickPhotoSupported)
            {
                return;
            }
            if (selection == "camera")
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    return;
                }
            }

            MediaFile file = null;
            // Full size and quality here; the size reduction happens afterwards in SetPicture.
            int compressionQuality = 100;
            PhotoSize photoSize = PhotoSize.Full;

            if (selection == "album")
            {
                file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    CompressionQuality = compressionQuality,
                    PhotoSize = photoSize,
                });
            }
            else if (selection == "camera")
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android the camera permission is requested first; the result is not
                    // checked before taking the photo.
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                }

                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Pictures",
                    Name = Guid.NewGuid().ToString().ToLower() + ".jpg",
                    CompressionQuality = compressionQuality,
                    DefaultCamera = CameraDevice.Front,
                    PhotoSize = photoSize,
                    SaveToAlbum = false,
                });
            }
            if (file != null)
            {
                string filePath = file.Path;
                this.SetPicture(file);
                // The path is read before SetPicture disposes the file, then the temporary image
                // is deleted from disk.
                DependencyService.Get<IFileSystem>().DeleteTempImagesFromDisk(filePath);
            }
        }

        void SetPicture(MediaFile file)
        {
            // Copies the photo into memory, passes the bytes and 720 to the platform resizer, then
            // disposes both streams and the media file.
            Stream stream = file.GetStream();
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            imageBytes = ms.ToArray();
            imageBytes = DependencyService.Get<IPhotoResizer>().Resize(imageBytes, 720);
            ms.Dispose();
            stream.Position = 0;
            stream.Dispose();
            file.Dispose();

            // The lambda builds a fresh stream on each read, so the image source can be loaded
            // repeatedly from imageBytes.
            picture.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
        }

        /// <summary>
        /// Hashes only when index 0 marks a changed password and the value is not null; returns the
        /// same model instance.
        /// </summary>
        User HashPasswords(User model, bool[] shouldKeepPassword)
        {
            if ((model.LocalPassword != null) && !shouldKeepPassword[0])
            {
                model.LocalPassword = Hashing.HashPassword(model.LocalPassword);
            }

            return model;
        }

        //Validations
        public static async Task Validate(User model)
        {
            // Cheap format checks run first; the two database uniqueness queries run only if they
            // pass.
            NameValidation(model.Name);
            WorkTimeModelValidation(model.Work_Time_Model_Id);
            EmailValidation(model.Email);

            await NameUniqueValidation(model);
            await EmailUniqueValidation(model);
        }

        public static void NameValidation(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new UserNameException();
            }
            if (value.Length > 100)
            {
                throw new UserNameTooLongException();
            }
        }

        public static void WorkTimeModelValidation(string value)
        {
            // A missing work time model fails validation, so a new user cannot be saved until one
            // is chosen.
            if (value == null)
            {
                throw new UserWorkTimeModelException();
            }
        }

        public static void EmailValidation(string value)
        {
            if (value == null)
            {
                return;
            }

            var regex = new Regex("\\A[\\w+\\-.]+@[a-z\\d\\-]+(\\.[a-z\\d\\-]+)*\\.[a-z]+\\z", RegexOptions.IgnoreCase);

            if (!regex.IsMatch(value))
            {
                throw new UserEmailException();
            }
            // Length is checked only after the format matches, so an overlong malformed address
            // reports the format error.
            if (value.Length > 100)
            {
                throw new UserEmailTooLongException();
            }
        }

        public static async Task NameUniqueValidation(User model)
        {
            // Excluding the model's own Id lets an edited user keep their name without tripping
            // the check.
            if ((await ModelManager<User>.DefaultManager.itemTable.Where(item => (item.Name == model.Name) && (item.Id != model.Id)).ToListAsync()).Count != 0)
            {
                throw new UserNameNotUniqueException();
            }
        }

        public static async Task EmailUniqueValidation(User model)
        {
            if (model.Email == null)
            {
                return;
            }

            // Stored emails were lowercased on save, so equality here finds duplicates that differ
            // only in case.
            if ((await ModelManager<User>.DefaultManager.itemTable.Where(item => (item.Email == model.Email) && (item.Id != model.Id)).ToListAsync()).Count != 0)
            {
                throw new UserEmailNotUniqueException();
            }
        }

        /// <summary>
        /// Null passes; otherwise the password must be 8 to 72 characters with at least one
        /// uppercase letter, one lowercase letter and one digit, so "abcdefg1" fails for lack of an
        /// uppercase letter.
        /// </summary>
        public static void PasswordValidation(string value)
        {
            if (value == null)
            {
                return;
            }

            if (value.Length < 8)
            {
                throw new UserPasswordLengthException();
            }

            var valueChars = value.ToCharArray();

            // http://stackoverflow.com/questions/19140574/linq-check-if-issubsetof
            if ((!valueChars.Any(char.IsUpper)) || (!valueChars.Any(char.IsLower)) || (!valueChars.Any(char.IsDigit)))
            {
                throw new UserPasswordComplexityException();
            }

            if (value.Length > 72)
            {
                throw new UserPasswordTooLongException();
            }
        }
	}
}
