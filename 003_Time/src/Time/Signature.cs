/*
 * Shows a text entry and a Save button. Saving escapes the text, puts it in a JavaScript snippet
 * on CPU.DefaultManager, then pops the page.
 */
using System;
using Xamarin.Forms;

namespace Time
{
    /// <summary>Signs a PDF report: the typed signature is written under the report (CPU.SignatureJsCode).</summary>
    public class Signature : ContentPage
    {
        readonly Entry signature = new Entry();

        public Signature()
        {
            Title = Resx.AppResources.Signature;
            var save = new Button { Text = Resx.AppResources.Save };
            save.Clicked += OnSaveClicked;
            Content = new StackLayout { Children = { signature, save } };
        }

        async void OnSaveClicked(object sender, EventArgs e)
        {
            // Backslashes are escaped before quotes so the backslashes added for quotes are not
            // doubled. A null entry becomes an empty string.
            string text = (signature.Text ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
            CPU.DefaultManager.SignatureJsCode = "doc.font(\"Courier\");doc.fontSize(12);doc.text(\"" + text + "\", marginLeft, doc.page.height - cmToPt(3));";
            await Navigation.PopAsync();
        }
    }
}
