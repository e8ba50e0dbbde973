/*
 * Shows the in-app purchase products as grid rows with price buttons, lets the user buy or restore
 * them, and stores what was bought in application properties. Each billing action goes through
 * InAppPurchase, which connects, runs load, buy or restore, disconnects, and shows any error. Buy
 * and restore stored two '#'-joined lists: product ids, and feature claims derived from them.
 * After every action, DisablePriceButton replaces the price on each stored product's button with a
 * check mark.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using System.Linq;
using System.Collections.Generic;

using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;


using Time.Resx;

namespace Time
{
	public partial class Extensions : ContentPage
	{
		ActivityIndicator spinner;
		ActivityIndicator buttonSpinner;
		/// <summary>
		/// Bottom margin under each description label, separating one product block from the next.
		/// </summary>
		double marginBottom = 30;
		List<Button> priceButtons = new List<Button>();
		/// <summary>
		/// Prefix stripped from a product id to get its claim name, so the export product yields
		/// the claim "export".
		/// </summary>
		string productIdStart = "com.prilalor.time.iap.";
		/// <summary>
		/// The order of this list is also the display order that Load sorts the store's results
		/// into.
		/// </summary>
		List<string> productIds = new List<string> { "com.prilalor.time.iap.all", "com.prilalor.time.iap.multiuser", "com.prilalor.time.iap.infiniterecords", "com.prilalor.time.iap.export" };
		/// <summary>
		/// Claims granted when the "all" product is bought or restored.
		/// </summary>
		string[] allPackage = {"multiuser", "infiniterecords", "export"};

		Button restore;

		public Extensions ()
		{
			InitializeComponent ();
			NavigationPage.SetBackButtonTitle(this, "");
			spinner = new ActivityIndicator()
			{
				IsRunning = true,
				Color = (Color)Application.Current.Resources["modelCreationText"],
			};
			// The spinner sits in row 1, where Load later puts the first product row; Load stops
			// it but does not remove it.
			grid.Children.Add(spinner, 0, 1);
			Grid.SetColumnSpan(spinner, 2);

			Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Extensions Visited");
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await InAppPurchase("load");
			// Must run after the load, because priceButtons is only filled by Load.
			DisablePriceButton(ReadProperty("purchases"));
		}

		async void OnBuyClicked(object sender, EventArgs e)
		{
			Button button = sender as Button;
			string productId = button.ClassId;

			// Disables every button before the await, so no second billing action can start while
			// this one is pending.
			TempButtonDisable(button);

			await InAppPurchase("buy", productId);

			TempButtonActivate(button);

			// Runs after TempButtonActivate, which re-enables all buttons, so purchased ones are
			// disabled again.
			DisablePriceButton(ReadProperty("purchases"));
		}

		async void OnRestoreClicked(object sender, EventArgs e)
		{
			Button button = sender as Button;
			TempButtonDisable(button);

			await InAppPurchase("restore");

			TempButtonActivate(button);

			DisablePriceButton(ReadProperty("purchases"));
		}

		async Task InAppPurchase(string action, string productId="")
		{
			string message = null;

			var billing = CrossInAppBilling.Current;
			try
			{
				var connected = await billing.ConnectAsync();
				if (!connected)
				{
					message = "Could not connect to billing, could be offline.";
					await ShowAlert(message);
					// The return still passes through finally, so billing is disconnected, and the
					// alert above replaces the one at the end.
					return;
				}

				if (action == "load")
				{
					await Load(billing);
				}
				
				if (action == "buy")
				{
					await Buy(billing, productId);
				}
				
				if (action == "restore")
				{
					await Restore(billing);
				}
				
			}
			catch (Exception ex)
			{
				// Errors are not rethrown; the message is shown after the finally block runs.
				message = ex.Message + ".";
			}
			finally
			{
				// Disconnect, it is okay if we never connected
				await billing.DisconnectAsync();

				// Being in finally, this event is sent for every buy attempt, including failed or
				// cancelled ones.
				if (action == "buy")
					Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Extensions Purchased", new Dictionary<string, string>{{productId, CPU.DefaultManager.InstallOrigin() }});
			}
			// A null message means success, and no alert is shown.
			await ShowAlert(message);
		}

		async Task ShowAlert(string message)
		{
			if (message != null)
				await DisplayAlert(AppResources.Warning, message, AppResources.OK);
		}

		async Task Load(IInAppBilling billing)
		{
			var items = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds.ToArray());

			var sortedItems = items.OrderBy(x => productIds.IndexOf(x.ProductId));

			spinner.IsRunning = false;



			// Each product takes two rows, so product k uses rows 1+2k and 2+2k; with three
			// products, Restore lands in row 7.
			int i = 0;
			foreach (var p in sortedItems)
			{
				var title = new Label()
				{
					Text = p.Name,
					TextColor = (Color)Application.Current.Resources["modelCreationText"],
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
				};

				var button = new Button()
				{
					Text = p.LocalizedPrice,
					TextColor = Color.White,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
				};
				button.BackgroundColor = Color.FromHex("#449D44");
				button.BorderWidth = 1;
				button.BorderColor = Color.FromHex("#398439");
				// ClassId carries the product id, which OnBuyClicked and DisablePriceButton read
				// back.
				button.ClassId = p.ProductId;
				priceButtons.Add(button);
				button.Clicked += OnBuyClicked;

				var info = new Label()
				{
					Text = p.Description,
					TextColor = (Color)Application.Current.Resources["modelCreationText"],
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					Margin = new Thickness(0, 0, 0, marginBottom)
				};			
				
				grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
				grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
				grid.Children.Add(title, 0, 1+i);
				grid.Children.Add(button, 1, 1+i);
				grid.Children.Add(info, 0, 2+i);
				Grid.SetColumnSpan(info, 2);
				i += 2;
			};
			restore = new Button()
			{
				Text = AppResources.RestorePurchases,
				TextColor = Color.White,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
			};
			restore.BackgroundColor = Color.FromHex("#286090");
			restore.BorderWidth = 1;
			restore.BorderColor = Color.FromHex("#204D74");
			restore.Clicked += OnRestoreClicked;
			grid.Children.Add(restore, 0, 1+i);
			Grid.SetColumnSpan(restore, 2);
		}

		async Task Buy(IInAppBilling billing, string productId)
		{
			// Any non-null result counts as a completed purchase.
			var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, "apppayload", null);
			if (purchase != null)
			{
				await SaveProperty("purchases", new List<string> {productId} );
				await SaveProperty("claims", CreateClaims(productId));
			}
		}

		async Task Restore(IInAppBilling billing)
		{
			var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
			if (purchases != null)
			{
				foreach (var purchase in purchases)
				{
					// Store purchases of products not in productIds are ignored.
					if (productIds.Contains(purchase.ProductId))
					{
						await SaveProperty("purchases", new List<string> {purchase.ProductId} );
						await SaveProperty("claims", CreateClaims(purchase.ProductId));
					}
				}
			}
		}

		List<string> CreateClaims(string productId)
		{
			// Stripping the prefix gives the claim name; only "all" expands to several claims.
			string product = productId.Replace(productIdStart, "");
			List<string> claims = new List<string> ();
			
			if (product == "all")
			{
				claims.AddRange(allPackage);
			}
			else
			{
				claims.Add(product);
			}
			return claims;
		}

		async Task SaveProperty(string key, List<string> vals)
		{
			if (Application.Current.Properties.ContainsKey(key))
			{
				// Merges with the stored values; Distinct keeps the first occurrence, so "a#b"
				// plus b and c gives "a#b#c".
				List<string> purchases = new List<string>(((string)Application.Current.Properties[key]).Split('#'));
				purchases.AddRange(vals);
				purchases = purchases.Distinct().ToList();
				Application.Current.Properties[key] = string.Join("#", purchases);
			}
			else
			{
				Application.Current.Properties[key] = string.Join("#", vals);
			}
			// Persists the properties, so the lists survive an app restart.
			await Application.Current.SavePropertiesAsync();
		}

		List<string> ReadProperty(string key)
		{
			List<string> vals = new List<string>{};
			if (Application.Current.Properties.ContainsKey(key))
			{
				string str = (string)Application.Current.Properties[key];
				// When the key is absent, an empty list is returned, and nothing is marked as
				// bought.
				vals.AddRange(str.Split('#'));
			}
			return vals;
		}

		void DisablePriceButton(List<string> productIdList)
		{
			foreach (var productId in productIdList)
			{
				// Ids with no matching button, such as claim names, are skipped.
				var purchasedPriceButton = priceButtons.FirstOrDefault(x => x.ClassId == productId);
				if (purchasedPriceButton != null)
				{
					purchasedPriceButton.Text = "✓";
					purchasedPriceButton.BackgroundColor = Color.White;
					purchasedPriceButton.IsEnabled = false;
				}
			}
		}

		void TempButtonDisable(Button button)
		{
			foreach (var b in priceButtons)
			{
				b.IsEnabled = false;
			}
			restore.IsEnabled = false;
			
			// The button is hidden rather than removed, so its grid cell stays occupied and the
			// spinner takes its place.
			button.Opacity = 0;
			buttonSpinner = new ActivityIndicator()
			{
				IsRunning = true,
				Color = (Color)Application.Current.Resources["modelCreationText"]
			};
			var i = Grid.GetRow(button);
			var j = Grid.GetColumn(button);
			// The restore button spans both columns, so its spinner does too.
			if (button == restore)
			{
				grid.Children.Add(buttonSpinner, j, i);
				Grid.SetColumnSpan(buttonSpinner, 2);
			}
			else
				grid.Children.Add(buttonSpinner, j, i);
		}

		void TempButtonActivate(Button button)
		{
			// Uses the spinner stored by TempButtonDisable, so the two calls must be paired.
			grid.Children.Remove(buttonSpinner);
			button.Opacity = 1;
			restore.IsEnabled = true;
			foreach (var b in priceButtons)
			{
				b.IsEnabled = true;
			}
		}
	}
}
