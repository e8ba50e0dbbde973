/*
 * A XAML markup extension that looks up Text in the app's resource strings for the current
 * resource culture and returns the text it finds. When the key has no entry it returns the key
 * itself, and when Text is null it returns an empty string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time
{
    /// <summary>{i18n:Translate Key}: the text of AppResources for the key.</summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";
            // GetString returns null when the key is not found, so the key itself is shown instead
            // of blank text.
            return Resx.AppResources.ResourceManager.GetString(Text, Resx.AppResources.Culture) ?? Text;
        }
    }
}
