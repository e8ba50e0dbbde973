/*
 * Builds a PDF work report for one quest inside a web view, then lets the user email or print it.
 * OnAppearing assembles a script from the quest data, font and offset snippets and any pending
 * signature script, inserts it into an embedded HTML template and loads the page. When the page
 * navigates to a URL carrying the PDF as base64, OnNavigating saves it through the file-system
 * service and records the path. Export only proceeds once that path is set and the "export"
 * extension is purchased, and all PDF state is reset on each appearance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Time.Resx;
using Microsoft.AppCenter.Analytics;

namespace Time
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PdfViewerQuest : ContentPage
	{
		QuestModel item;
		int    numberPages;
		string pdfFileName;
		string pdfFilePath;
		bool   pdfDisplayed;

		public PdfViewerQuest (QuestModel itemQuestModel)
		{
			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");
			item = itemQuestModel;

			Analytics.TrackEvent("PdfViewerProject Visited");
		}

		string ProducePdfFileName(string pName, string qName)
		{
			// Each name is cut to at most 20 characters and then trimmed, so a 25-character
			// project name keeps only its first 20 characters.
			string project   = pName.Substring(0, Math.Min(pName.Length, 20)).Trim();
			string quest     = qName.Substring(0, Math.Min(qName.Length, 20)).Trim();
			string date      = DateTime.Now.ToString("yyyy-MM-dd");

			return AppResources.WorkReportPdfViewerProject + " " + project + " - " + quest + " " + date;
		}

		string HtmlStartPage()
		{
			// The template contains a "//###" marker where OnAppearing inserts the generated
			// script.
			Stream stream = typeof(Project).GetTypeInfo().Assembly.GetManifestResourceStream("Time.pdf-generator.html");
			string text = "";
			using (var reader = new System.IO.StreamReader(stream))
			{
				text = reader.ReadToEnd();
			}

			return text;
		}

		void OnNavigating(object sender, WebNavigatingEventArgs e)
		{
			string pdfDataPrefix = "data:application/pdf;base64,";
			string xencbaseMarker = "?xencbase=";

			string base64Data = "";

			// Ios
			if (e.Url.Contains(pdfDataPrefix))
			{
				// On this path the URL is the data URI itself, so removing the prefix leaves only
				// the base64 payload.
				base64Data = e.Url.Replace(pdfDataPrefix, "");
			}

			// Android
			if (e.Url.Contains(xencbaseMarker))
			{
				// The payload is whatever follows the last marker in the URL.
				base64Data = e.Url.Split(new string[] { "?xencbase=" }, StringSplitOptions.None).Last();
			}

			// stockage du pdf
			if (base64Data.Length > 0)
			{
				pdfFilePath = DependencyService.Get<IFileSystem>().SavePdf(base64Data, pdfFileName);
			}

			// Sur ios, on lance l'affichage manuellement
			if ((Device.RuntimePlatform == Device.iOS) && (pdfFilePath != null) && (!pdfDisplayed))
			{
				pdfDisplayed = true;
				browser.Source = pdfFilePath;
			}
		}

		async void OnSignatureClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new Signature());
		}

		async void OnExportClicked(object sender, EventArgs e)
		{
			// Vérification que c'est bien payé
			if ((await CPU.DefaultManager.ExtensionPurchased("export")) == false)
			{
				return;
			}

			// No PDF has been saved yet, so there is nothing to export.
			if (pdfFilePath == null)
			{
				return;
			}

			await ShowActionSheet();
		}

		async System.Threading.Tasks.Task ShowActionSheet()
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

		void EmailExport()
		{
			var options = new Dictionary<string, string>
			{
				{ "subject", AppResources.PdfReportPdfViewer },
				{ "mimeType", "application/pdf" }
			};

			DependencyService.Get<ISendMail>().SendMail(pdfFilePath, this, options);
		}

		void PrinterExport()
		{
			// The page count computed in OnAppearing is passed to the printer. A false result
			// shows a warning.
			if (!DependencyService.Get<IPrinter>().PrintPdf(pdfFilePath, numberPages))
			{
				DisplayAlert(AppResources.Warning, AppResources.AndroidPrintErrorPdfViewer, AppResources.OK);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			numberPages  = 0;
			pdfFileName  = null;
			pdfFilePath  = null;
			pdfDisplayed = false;

			// The project name comes from the first time record. It falls back to a default when
			// there are no records or the record has no project.
			pdfFileName = ProducePdfFileName(item.TimeRecords.FirstOrDefault()?.Project?.Name ?? AppResources.DefaultProjectAddTimeRecord, item.Name);

			string os = "android";
			if (Device.RuntimePlatform == Device.iOS)
			{
				os = "ios";
			}

			string jsCode = "os = \"" + os + "\";";
			jsCode += "doc = new PDFDocument({size: \"A4\", margin: 0, layout: \"landscape\", bufferPages: true});";
			jsCode += "stream = doc.pipe(blobStream());";
			jsCode += PdfForQuest.GenerateJsCode(item);
			// The font script is prepended only after these replacements, so its own text is never
			// rewritten.
			jsCode = jsCode.Replace("\"Courier\"", "fontRegular");
			jsCode = jsCode.Replace("\"Courier-Bold\"", "fontBold");

			jsCode = CPU.DefaultManager.JsCodeFont() + jsCode;

			// This only takes effect if the generated script contains this exact statement.
			// Otherwise the text is left unchanged.
			jsCode = jsCode.Replace("var yOffset = (colHeight - ascenderHeight) * 0.5;", CPU.DefaultManager.JsCodeOffset());

			jsCode += CPU.DefaultManager.SignatureJsCode;
			// The signature script is used once. It is cleared after being appended, so it does
			// not carry over to the next appearance.
			CPU.DefaultManager.SignatureJsCode = null;

			string html = HtmlStartPage().Replace("//###", jsCode);

			var source = new HtmlWebViewSource();
			source.Html = html;
			source.BaseUrl = DependencyService.Get<IFileSystem>().GetBaseUrl();

			// Calcul du nombre de pages
			string substring = "doc.addPage(";
			// Replacing each 12-character "doc.addPage(" with 11 asterisks shortens the HTML by
			// one per occurrence, so the length difference is the number of calls. Adding one
			// counts the first page, so two calls give 3 pages.
			numberPages = (html.Length - (html.Replace(substring, new string('*', substring.Length - 1)).Length)) + 1;

			
			browser.Source = source;
		}
	}
}
