/*
 * Shows an info page in a web view, built from an embedded HTML shell with a language-specific
 * HTML fragment spliced into it.
 */
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;

namespace Time
{
    public partial class PrilalorAccountInfo : ContentPage
    {
        
        public PrilalorAccountInfo()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            var html = ReadWebCode("prilalor-account-info.html");
            var text = ReadWebCode("prilalor-account-info-" + Resx.AppResources.CurrentLanguage + ".html");
            // The language fragment replaces the <!-- text --> marker; without that marker the
            // shell shows unchanged.
            html = html.Replace("<!-- text -->", text);
            HtmlWebViewSource source = new HtmlWebViewSource();
            source.Html = html;
            // Relative links in the HTML resolve against the platform-supplied base URL.
            source.BaseUrl = DependencyService.Get<IFileSystem> ().GetBaseUrl ();
            browser.Source = source;
        }

        private string ReadWebCode(String fileName)
        {
            var assembly = typeof(Project).GetTypeInfo().Assembly;
            // Resources are looked up as "Time." plus the file name, in the assembly that holds
            // Project.
            Stream stream = assembly.GetManifestResourceStream("Time." + fileName);
            string text = "";
            using (var reader = new System.IO.StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }
            return text;
        }
    }
}
