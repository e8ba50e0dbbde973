// Stand-in for the platform's web view renderer: it draws nothing; node runs the page's scripts
// (webview.js, with pdfkit.standalone.js and blob-stream.js from npm beside it in the base folder) and
// every address the page goes to reaches the WebView's Navigating event.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TimeHost
{
    static class HostWebView
    {
        static readonly HashSet<WebView> Watched = new HashSet<WebView>();

        public static void Watch(Element root)
        {
            foreach (Element child in ((IElementController)root).LogicalChildren)
            {
                if (child is WebView web && Watched.Add(web))
                    web.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == WebView.SourceProperty.PropertyName && web.Source is HtmlWebViewSource page)
                            Task.Run(() => Render(web, page));
                    };
                Watch(child);
            }
        }

        static void Render(WebView web, HtmlWebViewSource page)
        {
            string folder = new Uri(page.BaseUrl ?? AppDomain.CurrentDomain.BaseDirectory).LocalPath;
            string file = Path.GetTempFileName();
            File.WriteAllText(file, page.Html);
            var start = new ProcessStartInfo("node", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "webview.js") + "\" \"" + file + "\" \"" + folder + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            try
            {
                using (var node = Process.Start(start))
                {
                    string url;
                    while ((url = node.StandardOutput.ReadLine()) != null)
                    {
                        string to = url;
                        // Only Navigating is raised here, and its Cancel is never read;
                        // Xamarin.Forms' Android renderer stops a navigation that a handler
                        // cancels and raises Navigated once a page finishes loading.
                        Device.BeginInvokeOnMainThread(() => ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = to }, to)));
                    }
                    node.WaitForExit();
                }
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                Console.WriteLine("web view: no node here (" + e.Message + ")");
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
