/*
 * Shows a PDF report for one project by loading a JavaScript PDF generator into the browser web
 * view and catching the finished document as it navigates. Every OnAppearing resets the page state
 * and builds a script from the project data, font code, an offset snippet and any pending
 * signature code. It puts the script into an embedded HTML template and counts its pages.
 * OnNavigating takes the base64 PDF out of the navigation URL, saves it to a file and stores the
 * path. Export needs that saved path and lets the user email or print the file.
 */
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time
{
    public partial class PdfViewerProject : ContentPage
    {
        ProjectModel item;
        int numberPages;
        String pdfFileName;
        String pdfFilePath;
        bool pdfDisplayed;

        public PdfViewerProject(ProjectModel itemProjectModel)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            item = itemProjectModel;

            Analytics.TrackEvent("PdfViewerProject Visited");
        }

        /// <summary>
        /// Keeps at most the first 20 characters of the name, trims them, then adds the current
        /// date as yyyy-MM-dd after the localized report prefix; a 28-character name such as
        /// "Kitchen renovation phase two" becomes "Kitchen renovation p".
        /// </summary>
        String ProducePdfFileName(String name)
        {
            var s_name = name.Substring(0, Math.Min(name.Length, 20)).Trim();
            var s_now = DateTime.Now.ToString("yyyy-MM-dd");
            return Resx.AppResources.WorkReportPdfViewerProject + " " + s_name + " " + s_now;
        }

        String HtmlStartPage()
        {
            var assembly = typeof(Project).GetTypeInfo().Assembly;
            // The template must contain the marker //###, which OnAppearing replaces with the
            // generated script.
            Stream stream = assembly.GetManifestResourceStream("Time.pdf-generator.html");
            string text = "";
            using (var reader = new System.IO.StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }
            return text;
        }

        void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            var xencbase64 = "data:application/pdf;base64,";
            var xencbase = "?xencbase=";
            var b64 = "";
            // The PDF arrives either as a data URL, whose prefix is removed, or after a ?xencbase=
            // marker, where the text after the last marker is used; if both appear, the second
            // form wins.
            if (e.Url.Contains(xencbase64))
            {
                b64 = e.Url.Replace(xencbase64, "");
            }
            if (e.Url.Contains(xencbase))
            {
                b64 = e.Url.Split(new String[] { xencbase }, StringSplitOptions.None).Last();
            }
            if (b64.Length > 0)
            {
                var fileSystem = DependencyService.Get<IFileSystem>();
                pdfFilePath = fileSystem.SavePdf(b64, pdfFileName);
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the saved file is loaded into the browser, and that load raises this
                // handler again, so pdfDisplayed makes sure the file is loaded only once.
                if (pdfFilePath != null)
                {
                    if (!pdfDisplayed)
                    {
                        pdfDisplayed = true;
                        browser.Source = pdfFilePath;
                    }
                }
            }
        }

        async void OnSignatureClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Signature());
        }

        async void OnExportClicked(object sender, EventArgs e)
        {
            if (!await CPU.DefaultManager.ExtensionPurchased("export"))
            {
                return;
            }
            // Nothing is exported until OnNavigating has saved a file.
            if (pdfFilePath == null)
            {
                return;
            }
            await ShowActionSheet();
        }

        async Task ShowActionSheet()
        {
            var result = await DisplayActionSheet(Resx.AppResources.QuestionActionSheetPdfViewer, Resx.AppResources.CancelActionSheetAddUser, null,
                Resx.AppResources.EmailPdfViewer, Resx.AppResources.PrinterPdfViewer);
            {
                if (result == Resx.AppResources.EmailPdfViewer)
                {
                    EmailExport();
                }
                if (result == Resx.AppResources.PrinterPdfViewer)
                {
                    PrinterExport();
                }
            }
        }
        void EmailExport()
        {
            var attributes = new Dictionary<String, String> {
                { "subject", Resx.AppResources.PdfReportPdfViewer },
                { "mimeType", "application/pdf"}
                };

            DependencyService.Get<ISendMail>().SendMail(pdfFilePath, this, attributes);
        }

        void PrinterExport()
        {
            if (!DependencyService.Get<IPrinter>().PrintPdf(pdfFilePath, numberPages))
            {
                DisplayAlert(Resx.AppResources.Warning, Resx.AppResources.AndroidPrintErrorPdfViewer, Resx.AppResources.OK);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The fields are reset here because the page can appear again, for example after
            // returning from the signature page, and each appearance builds and saves the PDF
            // again.
            numberPages = 0;
            pdfFileName = null;
            pdfFilePath = null;
            pdfDisplayed = false;

            // build pdf file name
            pdfFileName = ProducePdfFileName(item.Name);

            var os = "android";
            if (Device.RuntimePlatform == Device.iOS)
            {
                os = "ios";
            }

            // build javascript
            var osCode = "os = \"" + os + "\";";
            var pdfCode = "doc = new PDFDocument({size: \"A4\", margin: 0, layout: \"landscape\", bufferPages: true});";
            var blobStreamCode = "stream = doc.pipe(blobStream());";
            var pdfProjectCode = PdfForProject.GenerateJsCode(item);
            var jsCode = osCode + pdfCode + blobStreamCode + pdfProjectCode;

            // replace Courier fonts
            jsCode = jsCode.Replace("\"Courier\"", "fontRegular");
            // Courier font names in the generated code become the identifiers fontRegular and
            // fontBold, and the font code from JsCodeFont is then put in front of everything.
            jsCode = jsCode.Replace("\"Courier-Bold\"", "fontBold");

            // build javascript parts
            jsCode = CPU.DefaultManager.JsCodeFont() + jsCode;
            jsCode = jsCode.Replace("var yOffset = (colHeight - ascenderHeight) * 0.5;", CPU.DefaultManager.JsCodeOffset());
            jsCode += CPU.DefaultManager.SignatureJsCode;
            // The signature code is cleared after it is appended, so it goes into the next build
            // only.
            CPU.DefaultManager.SignatureJsCode = null;

            // build html
            var htmlStart = HtmlStartPage().Replace("//###", jsCode);

            var source = new HtmlWebViewSource();
            source.Html = htmlStart;

            // provide baseUrl
            source.BaseUrl = DependencyService.Get<IFileSystem>().GetBaseUrl();

            // count number of pages
            var text = "doc.addPage(";
            // Each "doc.addPage(" is replaced by a string one character shorter, so the drop in
            // length equals the number of matches in the whole HTML; the first page needs no such
            // call, so two matches give 3 pages.
            numberPages = htmlStart.Length - htmlStart.Replace(text, new String('*', text.Length - 1)).Length + 1;

            browser.Source = source;
        }
    }
}
