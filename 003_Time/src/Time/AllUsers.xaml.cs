/*
 * Code-behind for a page typed to User whose constructor loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace Time
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AllUsers : BaseContentPage<User>
	{
    public AllUsers()
		{
      // Builds the XAML-declared page, including its translated title; nothing else is set here.
      InitializeComponent();
		}
  }
}
