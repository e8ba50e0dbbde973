/*
 * Backs the auto-sync waiting page, whose content is declared entirely in the XAML.
 */
using Xamarin.Forms;

namespace Time
{
    public partial class AutoSyncRunning : ContentPage
    {
        public AutoSyncRunning()
        {
            // Builds the XAML label and spinner; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
