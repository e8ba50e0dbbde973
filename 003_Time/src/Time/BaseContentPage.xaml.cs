/*
 * Code-behind for a plain content page with an empty constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class BaseContentPage : ContentPage
    {
        public BaseContentPage()
        {
        }
    }
}
