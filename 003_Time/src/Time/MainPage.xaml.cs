using System;
using System.Linq;
using System.Diagnostics;

using Xamarin.Forms;

using Time.Resx;

namespace Time
{
	public class MasterPageItem
	{
		public string Title { get; set; }

		public string IconSource { get; set; }

		public Type TargetType { get; set; }
	}
	public partial class MainPage : MasterDetailPage
	{
		public MainPage()
		{
			InitializeComponent();

			masterPage.ListView.ItemSelected += OnItemSelected;
			IsPresentedChanged += OnIsPresentedChanged;
		}

		void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as MasterPageItem;
			if (item != null)
			{
				if(CurrentUserCanAccess(item))
				{
					if(item.Title == AppResources.Logout)
					{
						// make namager user as null
						CPU.DefaultManager.NullUsers();
					}

					// set ismpresented to false
					IsPresented = false;
					// deselect selected item
					masterPage.ListView.SelectedItem = null;

					// clear login page if current page isn't the Login
					ClearLoginListView();

					// set disabled timer so that room page won't show same room again
					CPU.DefaultManager.TimerActive = false;

					// Create a stopwatch using static start method.
					Stopwatch stopwatch = Stopwatch.StartNew();

					// go to the selected page
					Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType));

					// Stop the stopwatch.
					stopwatch.Stop();
				}
				else{
					masterPage.ListView.SelectedItem = null;
					IsPresented = false;
					DisplayAlert(AppResources.Warning,AppResources.AccessRightsWarning,AppResources.OK);
				}

			}
		}
			
		void OnIsPresentedChanged(object sender, EventArgs e)
		{
			masterPage.UpdateLastSyncMoment ();
		}

		void ClearLoginListView(){
			// get current page
			var currentPage = ((NavigationPage)Detail).CurrentPage;

			// Check if current page is login, if so clear the listview of it
			if(currentPage.GetType() == typeof(Login))
			{
				(currentPage as Login).ListView.ItemsSource = null;
			}
		}

		bool CurrentUserCanAccess(MasterPageItem item)
		{
			if (item.TargetType == ((NavigationPage)Detail).CurrentPage.GetType ())
				return true;
						
			if (CPU.DefaultManager.User == null)
				return false;		

			if(!CPU.DefaultManager.User.Admin)
			{
				// Take restricted use of some activity (projects etc) if restricted
				if(CPU.DefaultManager.Default != null && CPU.DefaultManager.Default.Restricted && item.TargetType.Name != "Login" )
					return false;

				// take allProjectsPage activity from normal user
                if (item.TargetType.Name == "AllProjectsHours")
                    return false;				
			}

		    return true;
		}
	}
}
