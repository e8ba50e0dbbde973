/*
 * Code-behind for two list pages, one typed to Quest and one to WorkTimeModel, each building its
 * XAML-defined content when constructed.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Diagnostics.CodeAnalysis;

namespace Time
{
    public partial class AllQuests : BaseContentPage<Quest> {
        public AllQuests() {
            // Loads the page's XAML, which sets the translated title; the title stays unset until
            // this runs.
            InitializeComponent();
        }
    }

    public partial class AllWorkTimeModels : BaseContentPage<WorkTimeModel> {
        public AllWorkTimeModels() {
            InitializeComponent();
        }
    }
}
