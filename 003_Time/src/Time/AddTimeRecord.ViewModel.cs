/*
 * Holds the page's view model and makes it the binding context, so the page's bindings resolve
 * against whatever view model was last assigned.
 */
using System.Timers;
using Time.Extensions;
using Time.Models;
using Time.Resx;
using Time.ViewModels;

using Xamarin.Forms;

namespace Time
{
    public partial class AddTimeRecord : ContentPage
    {
        // DataBinding
        AddTimeRecordViewModel _viewModel;
        public AddTimeRecordViewModel ViewModel {
            get { return _viewModel; }
            set {
                _viewModel = value;
                // Assign through this property, not the field, so the bindings follow the new view
                // model.
                this.BindingContext = _viewModel;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
