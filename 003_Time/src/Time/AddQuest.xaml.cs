/*
 * Lets the user create a new quest or rename an existing one. The constructor loads the shared
 * quest manager and, when given a quest, fills in its name and switches the title to edit mode. On
 * save, the name goes through validation: it must not be blank, must be at most 200 characters,
 * and must not match any other stored quest. Only then is the quest saved and the page closed. Any
 * exception along the way becomes a warning alert, and the page stays open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Time
{
    public partial class AddQuest : ContentPage
    {

        // Manager
        private ModelManager<Quest> manager;

        // Quest
        Quest quest;


        public AddQuest(Quest existingQuest)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // Manager
            manager = ModelManager<Quest>.DefaultManager;

            initForm(existingQuest);

        }


        private void initForm(Quest existingQuest)
        {
            // A null quest means create mode: the quest field stays null, and OnSaveClicked then
            // builds a fresh Quest and uses the "created" message.
            if (existingQuest != null)
            {
                quest = existingQuest;
                name.Text = quest.Name;
                Title = Resx.AppResources.Edit;
            }
        }



        //////////////////////////////////////////////////////////////////
        // Methods
        //////////////////////////////////////////////////////////////////

        private async void OnSaveClicked(object sender, EventArgs e)
        {
            try
            {
                string successMessage = Resx.AppResources.SuccessEdited;
                // In edit mode this is the same object that was passed in, so the new name is
                // written onto it directly.
                Quest model = quest;
                if (model == null)
                {
                    model = new Quest();
                    successMessage = Resx.AppResources.SuccessCreated;
                }
                model.Name = name.Text;
                // Validate throws on any failed rule, which skips the save and navigation and
                // lands in the catch below.
                await Validate(model);
                await this.manager.SaveTaskAsync(model, true);
                await DisplayAlert(Resx.AppResources.Success, successMessage, Resx.AppResources.OK);
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // The exception's message is shown as is, so each validation exception type
                // determines the text the user reads.
                await DisplayAlert(Resx.AppResources.Warning, ex.Message, Resx.AppResources.OK);
            }
        }


        //////////////////////
        // Validation

        private async Task Validate(Quest item)
        {
            NameValidation(item.Name);
            await NameUniqueValidation(item);
        }

        private void NameValidation(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new QuestNameException();
            }
            // The limit is inclusive: a name of exactly 200 characters passes, and one of 201
            // throws.
            if (value.Length > 200)
            {
                throw new QuestNameTooLongException();
            }
        }

        private async Task NameUniqueValidation(Quest item)
        {
            // Rows with the quest's own Id are excluded, so saving an edited quest under its
            // unchanged name does not clash with itself.
            var list = await this.manager.itemTable.Where(row => row.Name == item.Name && row.Id != item.Id).ToListAsync();
            if (list.Count != 0)
            {
                throw new QuestNameNotUniqueException();
            }
        }

    }
}
