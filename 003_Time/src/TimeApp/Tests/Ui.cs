// Test helper: what a user's finger does on the stand-in host (select, tap, focus an entry, press a toolbar button).
using System;
using System.Linq;
using System.Threading;
using TimeHost;
using Xamarin.Forms;

namespace Time.Tests
{
    /// <summary>
    /// Acts on Xamarin.Forms elements the way touch input would, through the controller interfaces
    /// that renderers call, and waits for the host to show the result.
    /// </summary>
    static class Ui
    {
        public static Application App => Application.Current;

        public static Page Visible => PhoneHost.VisiblePage(App);

        /// <summary>
        /// Calls find up to 100 times, 50 ms apart (about 5 seconds), until it returns non-null;
        /// after that it throws a TimeoutException naming T and the page on screen.
        /// </summary>
        public static T WaitFor<T>(Func<T> find) where T : class
        {
            for (int i = 0; i < 100; i++)
            {
                T found = find();
                if (found != null)
                    return found;
                Thread.Sleep(50);
            }
            throw new TimeoutException("not shown: " + typeof(T).Name + " (on screen: " + Visible.GetType().Name + ")");
        }

        public static T Shows<T>() where T : Page => WaitFor(() => Visible as T);

        public static T Named<T>(Page page, string name) where T : Element => page.FindByName<T>(name);

        /// <summary>
        /// Walks the logical tree depth first, each child before its own descendants, and yields
        /// every element of type T below root, leaving root itself out.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> All<T>(Element root) where T : Element
        {
            foreach (Element child in ((IElementController)root).LogicalChildren)
            {
                if (child is T found)
                    yield return found;
                foreach (T inner in All<T>(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Fires the view's first gesture recognizer, which must be a TapGestureRecognizer.
        /// </summary>
        public static void Tap(View view) => ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);

        /// <summary>
        /// Sets IsFocused as a renderer would, so the entry's focus handlers run.
        /// </summary>
        public static void Focus(Entry entry) => ((IElementController)entry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);

        public static void Toolbar(Page page, int index = 0) => ((IMenuItemController)page.ToolbarItems[index]).Activate();

        public static void Select(ListView list, Func<object, bool> which)
        {
            // First throws if no item matches; setting SelectedItem raises the list's selection
            // event.
            list.SelectedItem = ((System.Collections.IEnumerable)list.ItemsSource).Cast<object>().First(which);
        }

        /// <summary>Presses Back until a page of type T is on screen.</summary>
        public static T BackTo<T>() where T : Page
        {
            var navigation = (NavigationPage)((FlyoutPage)App.MainPage).Detail;
            // Pops without animation while the top page is not T and more than the root is left;
            // it returns null if even the root is not T.
            while (!(navigation.CurrentPage is T) && navigation.StackDepth > 1)
                navigation.PopAsync(false).Wait();
            return navigation.CurrentPage as T;
        }

        /// <summary>Picks the settings entry with the given title.</summary>
        public static void Setting(string title)
        {
            // If going back cannot reach Settings, Settings is opened from the flyout menu.
            var settings = BackTo<Settings>();
            if (settings == null)
            {
                var menu = (MasterPage)((FlyoutPage)App.MainPage).Flyout;
                Select(menu.ListView, i => ((MasterPageItem)i).Title == Time.Resx.AppResources.Settings);
                settings = Shows<Settings>();
            }
            Select(Named<ListView>(settings, "settingsListView"), i => ((SettingsItem)i).Title == title);
        }

        /// <summary>
        /// Reads the host's last recorded message under a lock on its list; gives null if nothing
        /// was shown.
        /// </summary>
        public static string LastShown() { lock (PhoneHost.Shown) return PhoneHost.Shown.LastOrDefault(); }
    }
}
