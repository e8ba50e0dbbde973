/*
 * Backs a page of translated intro labels whose OK label, when tapped, pops the top modal page.
 */
using System;

using Xamarin.Forms;

namespace Time
{
	/// <summary>
	/// UI for the a summary of the app for loggedout users
	/// </summary>
	public partial class Intro : ContentPage
	{
		public Intro ()
		{
			// Loads the XAML layout and hooks the OK label's tap to OnCloseTapped, so the page
			// cannot be closed before this runs.
			InitializeComponent ();
		}

		/// <summary>
		/// Closes the view without animation
		/// </summary>
		/// <param name="sender">Tapped gesture recognizer</param>
		/// <param name="e">arguments</param>
		async void OnCloseTapped(object sender, EventArgs e)
		{
			//hide tutorial
			await Navigation.PopModalAsync(false);
		}
	}
}
