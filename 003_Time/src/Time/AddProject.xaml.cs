/*
 * Lets the user create a new project or rename an existing one. When an existing project is passed
 * in, the constructor fills the name field and switches the title to the edit text. On save, the
 * page reuses that project or builds a new one, copies in the name, checks it (not blank, at most
 * 200 characters, not used by another project), saves it through the shared manager, then shows a
 * success alert and pops the page. Any exception is shown as a warning alert, and the page stays
 * open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Linq.Expressions;

namespace Time
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddProject : ContentPage
	{
		private ModelManager<Project> manager;
		private Project project;

		public AddProject(Project existingProject)
		{
			InitializeComponent ();

			NavigationPage.SetBackButtonTitle(this, "");

			manager = ModelManager<Project>.DefaultManager;

			initForm (existingProject);
		}

		private void initForm(Project existingProject){
			if (existingProject != null) {
				project = existingProject;

				name.Text = project.Name;

				Title = Resx.AppResources.Edit;
			}
		}

		async void OnSaveClicked (object sender, EventArgs e)
		{
			try {
				var successMessage = Resx.AppResources.SuccessEdited;

				var model = project;

				if (model == null) {
					model = new Project ();

					successMessage = Resx.AppResources.SuccessCreated;
				}
			
				model.Name = name.Text;

				// Validation runs before saving, so a blank, over-long or duplicate name throws
				// into the catch and nothing is stored.
				await Validate (model);

				await manager.SaveTaskAsync(model, true);

				await DisplayAlert (Resx.AppResources.Success, successMessage, Resx.AppResources.OK);

				await Navigation.PopAsync ();
			} catch (Exception ex) {
				await DisplayAlert (Resx.AppResources.Warning, ex.Message, Resx.AppResources.OK);
			}
		}

		private async Task Validate(Project item) {
			NameValidation (item.Name);

			await NameUniqueValidation (item);
		}

		private void NameValidation(string value){
			if (String.IsNullOrWhiteSpace (value)) {
				throw new ProjectNameException();
			}

			if (value.Length > 200) {
				throw new ProjectNameTooLongException();
			}
		}

		private async Task NameUniqueValidation(Project item){
			// Rows with the same Id are excluded, so an edited project does not clash with its own
			// saved name.
			List<Project> list = await manager.itemTable
				.Where (row => row.Name == item.Name && row.Id != item.Id)
				.ToListAsync ();

			if (list.Count != 0) {
				throw new ProjectNameNotUniqueException();
			}
		}
	}
}
