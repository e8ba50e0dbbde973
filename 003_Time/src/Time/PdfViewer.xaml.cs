/*
 * Shows a time report as a PDF drawn by JavaScript in a web view, then offers it for email or
 * printing. OnAppearing builds the script from the view's generator, font code and any pending
 * signature code, puts it into an embedded HTML template and loads it. The script hands the PDF
 * back by navigating to a URL that carries base64 content. OnNavigating saves that content to a
 * file, and export works only after the file path is set.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms.Xaml;
using System.Reflection;
using System.IO;
using System.Linq;
using Time.Resx;

namespace Time
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PdfViewer : ContentPage
	{
		private TimeRecordModel item;
		private List<GroupedTimeRecordModel> group;
		private string selectedView;
		/// <summary>
		/// Page count taken from the script and passed to the printer.
		/// </summary>
		private int numberPages;
		private string pdfFileName;
		/// <summary>
		/// Stays null until OnNavigating has saved the PDF; export returns early while it is null.
		/// </summary>
		private string pdfFilePath;
		/// <summary>
		/// Makes iOS load the saved file into the browser only once per appearance.
		/// </summary>
		private bool pdfDisplayed;

		public PdfViewer(TimeRecordModel itemTimeRecordModel, List<GroupedTimeRecordModel> groupList, string selectedViewString)
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			item = itemTimeRecordModel;
			group = groupList;
			selectedView = selectedViewString;
			// Only the complete month report keeps the signature button.
			if (selectedView != "monthComplete")
			{
				signature.Text = "";
				signature.IsEnabled = false;
			}
			Analytics.TrackEvent("PdfViewer Visited", new Dictionary<string, string> { { "SelectedView", selectedView } });
		}

		/// <summary>
		/// Returns the month name when the item's StartDate to EndDate range covers the whole month
		/// of its Date. Otherwise it returns that range clipped to the month, joined by the
		/// localized "till" text. The "yyyy-MM-dd" format always takes the clipped form. With start
		/// day 10 and an end past the month, a 30-day month gives day 10 till day 30 at
		/// 23:59:59.999.
		/// </summary>
		private string MakeDateMonth(TimeRecordModel item, string dateFormat)
		{
			DateTime startMonth = new DateTime(item.Date.Year, item.Date.Month, 1);
			int dayInMonth = DateTime.DaysInMonth(item.Date.Year, item.Date.Month);
			DateTime endMonth = new DateTime(item.Date.Year, item.Date.Month, dayInMonth, 23, 59, 59, 999);
			if (item.StartDate <= startMonth && item.EndDate >= endMonth && dateFormat != "yyyy-MM-dd")
			{
				return item.Date.ToString(Constants.MonthGroupNameFormat) ?? "";
			}
			if (item.StartDate >= startMonth)
			{
				startMonth = item.StartDate;
			}
			if (item.EndDate <= endMonth)
			{
				endMonth = item.EndDate;
			}
			return startMonth.ToString(dateFormat) + " " + AppResources.TillAllTimeRecords + " " + endMonth.ToString(dateFormat);
		}

		/// <summary>
		/// Same rule as MakeDateMonth, applied to the calendar year of the item's Date.
		/// </summary>
		private string MakeDateYear(TimeRecordModel item, string dateFormat)
		{
			DateTime startYear = new DateTime(item.Date.Year, 1, 1);
			DateTime endYear = new DateTime(item.Date.Year, 12, 31, 23, 59, 59, 999);
			if (item.StartDate <= startYear && item.EndDate >= endYear && dateFormat != "yyyy-MM-dd")
			{
				return item.Date.ToString(Constants.YearGroupNameFormat) ?? "";
			}
			if (item.StartDate >= startYear)
			{
				startYear = item.StartDate;
			}
			if (item.EndDate <= endYear)
			{
				endYear = item.EndDate;
			}
			return startYear.ToString(dateFormat) + " " + AppResources.TillAllTimeRecords + " " + endYear.ToString(dateFormat);
		}

		private string HtmlStartPage()
		{
			// Reads the HTML template embedded in the assembly that contains Project.
			var fileHandler = typeof(Project).GetTypeInfo().Assembly.GetManifestResourceStream("Time.pdf-generator.html");
			string htmlContent = "";
			using (StreamReader reader = new StreamReader(fileHandler))
			{
				htmlContent = reader.ReadToEnd();
			}
			return htmlContent;
		}

		private void OnNavigating(object sender, WebNavigatingEventArgs e)
		{
			// The PDF arrives either as a data URI or after a "?xencbase=" marker. When both
			// appear, the text after the last marker wins, because that check runs second.
			string startString = "data:application/pdf;base64,";
			string stringToSplit = "?xencbase=";
			string result = "";
			if (e.Url.Contains(startString))
			{
				result = e.Url.Replace(startString, "");
			}
			if (e.Url.Contains(stringToSplit))
			{
				result = e.Url.Split(new string[] { stringToSplit }, StringSplitOptions.None).Last();
			}
			if (result.Length > 0)
			{
				pdfFilePath = DependencyService.Get<IFileSystem>().SavePdf(result, pdfFileName);
			}
			if (Device.RuntimePlatform == "iOS" && pdfFilePath != null && !pdfDisplayed)
			{
				pdfDisplayed = true;
				browser.Source = pdfFilePath;
			}
		}

		private async void OnSignatureClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new Signature());
		}

		private async void OnExportClicked(object sender, EventArgs e)
		{
			// Export needs the purchased "export" extension and a saved PDF.
			if (!await CPU.DefaultManager.ExtensionPurchased("export"))
			{
				return;
			}
			if (pdfFilePath == null)
			{
				return;
			}
			await ShowActionSheet();
		}

		private async System.Threading.Tasks.Task ShowActionSheet()
		{
			string action = await DisplayActionSheet(AppResources.QuestionActionSheetPdfViewer, AppResources.CancelActionSheetAddUser, null, AppResources.EmailPdfViewer, AppResources.PrinterPdfViewer);
			if (action == AppResources.EmailPdfViewer)
			{
				EmailExport();
			}
			if (action == AppResources.PrinterPdfViewer)
			{
				PrinterExport();
			}
		}

		private void EmailExport()
		{
			var parameters = new Dictionary<string, string>
			{
				{ "subject", AppResources.PdfReportPdfViewer },
				{ "mimeType", "application/pdf" }
			};
			DependencyService.Get<ISendMail>().SendMail(pdfFilePath, this, parameters);
		}

		private void PrinterExport()
		{
			bool success = DependencyService.Get<IPrinter>().PrintPdf(pdfFilePath, numberPages);
			if (success != true)
			{
				DisplayAlert(AppResources.Warning, AppResources.AndroidPrintErrorPdfViewer, AppResources.OK);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// State resets on every appearance, so coming back to the page rebuilds the PDF and
			// picks up any SignatureJsCode set in the meantime.
			numberPages = 0;
			pdfFileName = null;
			pdfFilePath = null;
			pdfDisplayed = false;
			pdfFileName = AppResources.WorkingTimes + " " + CPU.DefaultManager.PuppetUser.Name + " ";

			// The script reads the os variable to learn the platform.
			string os = "android";
			if (Device.RuntimePlatform == "iOS")
			{
				os = "ios";
			}
			string jsCode = "os = \"" + os + "\";";

			if (selectedView == "month")
			{
				// The label uses the short date format "d", while the file name always gets the
				// explicit dated range.
				jsCode += PdfForMonth.GenerateJsCode(item, group, MakeDateMonth(item, "d"));
				pdfFileName += MakeDateMonth(item, "yyyy-MM-dd");
			}
			if (selectedView == "monthComplete")
			{
				// In complete month view, the A4 landscape document and its stream are created
				// here, before the generator's code.
				jsCode += "doc = new PDFDocument({size: \"A4\", margin: 0, layout: \"landscape\", bufferPages: true});";
				jsCode += "stream = doc.pipe(blobStream());";
				jsCode += PdfForMonthComplete.GenerateJsCode(item, group, MakeDateMonth(item, "d"));
				pdfFileName += MakeDateMonth(item, "yyyy-MM-dd");
			}
			if (selectedView == "year")
			{
				jsCode += PdfForYear.GenerateJsCode(item, group, MakeDateYear(item, "d"));
				pdfFileName += MakeDateYear(item, "yyyy-MM-dd");
			}
			// The quoted Courier font names become references to fontRegular and fontBold, and the
			// font code is placed in front of the script.
			jsCode = jsCode.Replace("\"Courier\"", "fontRegular");
			jsCode = jsCode.Replace("\"Courier-Bold\"", "fontBold");
			jsCode = CPU.DefaultManager.JsCodeFont() + jsCode;
			jsCode = jsCode.Replace("var yOffset = (colHeight - ascenderHeight) * 0.5;", CPU.DefaultManager.JsCodeOffset());
			jsCode = jsCode + CPU.DefaultManager.SignatureJsCode;
			// Signature code is used once; clearing it keeps later reports from including it.
			CPU.DefaultManager.SignatureJsCode = null;

			// Insert JS code in HTML page.
			string htmlStartPageString = HtmlStartPage().Replace("//###", jsCode);
			HtmlWebViewSource htmlSoure = new HtmlWebViewSource();
			htmlSoure.Html = htmlStartPageString;
			htmlSoure.BaseUrl = DependencyService.Get<IFileSystem>().GetBaseUrl();

			// Calculate the number of pages in the pdf.
			string substring = "doc.addPage(";
			// Each replacement shortens the text by one character, so the length difference counts
			// every "doc.addPage(" in the whole page. Adding one for the first page, two
			// occurrences give 3 pages.
			numberPages = (htmlStartPageString.Length - htmlStartPageString.Replace(substring, new string('*', substring.Length - 1)).Length) + 1;

			// Export in browser.
			browser.Source = htmlSoure;
		}
	}
}
