/*
 * Builds the list page's controls in code: a Create toolbar button, a search bar, a tappable
 * Archive label and a pull-to-refresh list, all wired to handlers in the other half of
 * BaseContentPage<T>.
 */
using Xamarin.Forms;

namespace Time
{
    // The UI of the generic list page BaseContentPage<T> (a generic class cannot come from XAML):
    // a search bar, an archive filter and the list with its archive and delete actions.
    public partial class BaseContentPage<T>
    {
        SearchBar searchBar;
        ListView listView;

        void InitializeComponent()
        {
            var create = new ToolbarItem { Text = Resx.AppResources.Create, IconImageSource = "add.png" };
            create.Clicked += OnCreateClicked;
            ToolbarItems.Add(create);

            searchBar = new SearchBar();
            searchBar.SearchButtonPressed += OnSearchButtonPressed;
            searchBar.TextChanged += OnTextChanged;

            var archive = new Label { Text = Resx.AppResources.ArchiveNoun, Padding = 10,
                BackgroundColor = (Color)Application.Current.Resources["modelCreationBackground"],
                TextColor = (Color)Application.Current.Resources["filterBackgroundColor"] };
            var tap = new TapGestureRecognizer();
            tap.Tapped += OnArchiveTapped;
            archive.GestureRecognizers.Add(tap);

            listView = new ListView { IsPullToRefreshEnabled = true, ItemTemplate = new DataTemplate(CreateCell) };
            listView.Refreshing += OnRefreshing;
            listView.ItemSelected += OnItemSelected;

            Content = new StackLayout { Children = { searchBar, archive, listView } };
        }

        /// <summary>
        /// Each cell shows the item's Name. Both context actions bind CommandParameter to the item
        /// itself, which OnArchiveClicked and OnDeleteClicked read back.
        /// </summary>
        ViewCell CreateCell()
        {
            var name = new Label { VerticalOptions = LayoutOptions.Center, Padding = 10 };
            name.SetBinding(Label.TextProperty, "Name");
            var cell = new ViewCell { View = name };
            var archiveItem = new MenuItem { Text = Resx.AppResources.ArchiveNoun };
            archiveItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            archiveItem.Clicked += OnArchiveClicked;
            var deleteItem = new MenuItem { Text = Resx.AppResources.Delete, IsDestructive = true };
            deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            deleteItem.Clicked += OnDeleteClicked;
            cell.ContextActions.Add(archiveItem);
            cell.ContextActions.Add(deleteItem);
            return cell;
        }
    }
}
