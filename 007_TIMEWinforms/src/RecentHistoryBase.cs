/*
 * Keeps a most-recently-used list of strings for a WinForms form, stores it in a registry key per
 * user, application and form type, and shows it as menu items of type T under a parent menu.
 * Setting Form, either directly or through the designer Site, hooks the form's Load and Closing
 * events. Load reads up to ItemCount values named Prefix plus an index, rebuilds the menu and
 * raises HistoryCompleted; Closing writes the list back. RecentlyUsed moves a string to the front
 * of the list and trims it. Subclasses build and remove the items and record each one in
 * _menuItems, so that menuItem_Click can map a clicked item back to its full text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using TIME.Core.Metadata;
using TIME.Management;
using Microsoft.Win32;

namespace TIME.Winforms
{
    /// <summary>
    /// T must be a Component with a parameterless constructor; subclasses bind it to their concrete
    /// menu item type.
    /// </summary>
    public abstract class RecentHistoryBase<T> : Component
        where T : Component, new()
    {
        public delegate void ItemClickedHandler(object sender, TextArgs args);

        /// <summary>
        /// abbreviate puts this in front of the kept tail of a menu text that is too long.
        /// </summary>
        private string _abbreviation = "[...]";
        /// <summary>
        /// The Load and Closing handler instances are created once in init and reused, so the Form
        /// setter can unsubscribe the same delegates it subscribed.
        /// </summary>
        protected CancelEventHandler _cancelEvent;
        protected Form _form;
        /// <summary>
        /// Holds strings with index 0 as the most recently used. RecentlyUsed caps the count at
        /// _itemCount.
        /// </summary>
        protected System.Collections.ArrayList _history;
        protected int _itemCount = 4;
        protected EventHandler _loadEvent;
        private int _maxMenuTextLength;
        protected HistoryStyle _menuStyle;
        /// <summary>
        /// Maps each menu item currently shown to its full, unabbreviated history text; init
        /// replaces this dictionary.
        /// </summary>
        protected System.Collections.Generic.Dictionary<T, string> _menuItems = new System.Collections.Generic.Dictionary<T, string>();
        protected T _parentMenu;
        /// <summary>
        /// Stem of the registry value names. The Prefix getter replaces it with the site name when
        /// one exists.
        /// </summary>
        protected string _prefix = "RecentHistory";

        public RecentHistoryBase(IContainer container)
        {
            container.Add(this);
            init();
        }

        public RecentHistoryBase()
        {
            init();
        }

        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                if (value != null)
                {
                    // When the component is sited in a designer whose root component is a Form,
                    // that form is adopted as Form without any code in the form.
                    IDesignerHost host = (IDesignerHost) value.GetService(typeof (IDesignerHost));
                    if ((host != null) && (host.RootComponent is Form))
                    {
                        Form = ((Form) host.RootComponent);
                    }
                }

                base.Site = value;
            }
        }

        [Browsable(false)]
        public Form Form
        {
            get { return _form; }
            set
            {
                //Remove the event handlers from the existing form, if any
                if (_form != null && !DesignMode)
                {
                    // Handlers are never attached in design mode, so history is loaded from and
                    // saved to the registry only at run time.
                    _form.Closing -= _cancelEvent;
                    _form.Load -= _loadEvent;
                }

                //Update
                _form = value;

                //Add the event handlers for the new form
                if (_form != null && !DesignMode)
                {
                    _form.Closing += _cancelEvent;
                    _form.Load += _loadEvent;
                }
            }
        }

        [Browsable(false)]
        public string Prefix
        {
            get
            {
                // A sited component uses its site name, so several history components on one form
                // get separate value names. For example, a component named recentFiles stores
                // recentFiles0, recentFiles1 and so on.
                if (Site != null && Site.Name != null)
                {
                    _prefix = Site.Name;
                }
                return _prefix;
            }
            set { _prefix = value; }
        }

        /// <summary>
        /// Determines the position of the resulting menu items, relative to the ParentMenu
        /// </summary>
        [Description("Determines the position of the resulting menu items, relative to the ParentMenu")]
        public HistoryStyle MenuStyle
        {
            get { return _menuStyle; }
            set
            {
                _menuStyle = value;
                // A new style takes effect at once because the menu is rebuilt.
                ResetMenu();
            }
        }

        /// <summary>
        /// The number of items to remember.
        /// </summary>
        [Description("The number of items to remember.")]
        public int ItemCount
        {
            get { return _itemCount; }
            set
            {
                // This does not trim _history. A smaller count limits what ResetMenu shows and
                // what SetupItems reads; the list itself is cut on the next RecentlyUsed call.
                _itemCount = value;
                ResetMenu();
            }
        }

        [Browsable(true),
         Description("Maximum length of text for each menu item in the history"),
         DefaultValue(64)]
        public int MaxMenuTextLength
        {
            get { return _maxMenuTextLength; }
            // Values below 10 are raised to 10; for example, 4 becomes 10.
            set { _maxMenuTextLength = Math.Max(10, value); }
        }

        [Browsable(true),
         Description("When the menu text is shortened, this become the prefix of the text."),
         DefaultValue("[...]")]
        public string Abbreviation
        {
            get { return _abbreviation; }
            set { _abbreviation = value; }
        }

        public int ItemsInHistory
        {
            get { return _history.Count; }
        }

        /// <summary>
        /// The menu to attach this recent history list to.
        /// </summary>
        [Description("The menu to attach this recent history list to.")]
        public T ParentMenu
        {
            get { return _parentMenu; }
            set
            {
                // Items are removed from the old parent before switching, so no stale history
                // entries remain there.
                if (_parentMenu != null)
                    ClearMenuItems();

                _parentMenu = value;
                ResetMenu();
            }
        }

        protected void init()
        {
            _history = new System.Collections.ArrayList();
            _menuItems = new System.Collections.Generic.Dictionary<T, string>();
            
            // Goes through the setter, so the minimum of 10 applies to this default too.
            MaxMenuTextLength = 64;

            _cancelEvent = new CancelEventHandler(Form_Closing);
            _loadEvent = new EventHandler(Form_Load);
        }

        /// <summary>
        /// Writes the history to the registry
        /// </summary>
        protected void SaveOutHistory()
        {
            RegistryKey rkey = StorageKey();
            for (int i = 0; i < _history.Count; i++)
            {
                // Writes the values Prefix0 up to Prefix(Count-1) in list order. Only those
                // indices are written here.
                rkey.SetValue(Prefix + i, _history[i]);
            }
            rkey.Close();
        }

        protected void Form_Closing(object sender, CancelEventArgs e)
        {
            SaveOutHistory();
        }

        protected abstract void ClearMenuItems();

        protected void SetupItems()
        {
            RegistryKey storageKey = StorageKey();

            // Read in history from registry
            _history.Clear();
            // Reads at most ItemCount indices. A missing value comes back null and is skipped. A
            // value that is not a string throws on the cast and is dropped by the empty catch, so
            // a gap does not stop later indices from being read.
            for (int i = 0; i < ItemCount; ++i)
            {
                try
                {
                    string item = (String) storageKey.GetValue(Prefix + i);
                    if (item != null) _history.Add(item);
                }
                catch
                {
                }
            }
            storageKey.Close();
            // The menu is rebuilt from the reloaded list.
            ResetMenu();
        }

        /// <summary>
        /// Read the menu settings back in.
        /// </summary>
        protected void Form_Load(object sender, EventArgs e)
        {
            SetupItems();
            // Fires after the menu has been rebuilt, even when the history is empty.
            if (HistoryCompleted != null)
                HistoryCompleted(this, EventArgs.Empty);
        }

        protected RegistryKey StorageKey()
        {
            // The key depends on the product name, the concrete component class and the form type,
            // so the same component class on different forms keeps separate histories. Form must
            // be set before this is called.
            return OptionsManager.StorageKey(Application.ProductName, this.GetType().Name,
                                             this.Form.GetType(), UserOptionLevel.UserApplication);
        }

        public abstract void ResetMenu();

        /// <summary>
        /// Inserts a new text into the most recently used position on the menu items
        /// </summary>
        public void RecentlyUsed(string text)
        {
            // Remove the existing item in the menu if it exists
            if (_history.Contains(text))
                _history.Remove(text);

            // Insert to the most recently used location
            _history.Insert(0, text);

            // An existing entry is moved to the front, not duplicated: with [a,b,c] and b, the
            // list becomes [b,a,c]. Matching uses string equality, so it is case-sensitive. Adding
            // a fifth entry when _itemCount is 4 removes index 4, the oldest entry.
            while (_history.Count > _itemCount)
                _history.RemoveAt(_history.Count - 1);

            ResetMenu();

            // The callback for first item changed
            if (MostRecentlyUsedChanged != null)
                MostRecentlyUsedChanged(this, new TextArgs(_history[0] as string));
        }

        /// <summary>
        /// Called when a historical menu item is selected
        /// </summary>
        [Description("Called when a historical menu item is selected")]
        public event ItemClickedHandler MenuSelected;

        /// <summary>
        /// Fired when the most recently used item changes
        /// </summary>
        [Description("Fired when the most recently used item changes")]
        public event ItemClickedHandler MostRecentlyUsedChanged;

        /// <summary>
        /// Fires after the menu items have been created. Even if no menu items need to be created.
        /// </summary>
        [Description("Fires after the menu items have been created. Even if no menu items need to be created.")]
        public event EventHandler HistoryCompleted;

        protected string GenerateMenuText(int historyIndex, string text)
        {
            string newText = text;
            newText = abbreviate(newText, MaxMenuTextLength);
            // The subclasses pass a 1-based index, so the first entry reads like "1. report.txt".
            return String.Format("{0}. {1}", historyIndex, newText);
        }

        // Returns the abbreviation of a filename, to fit within targetLength.
        private string abbreviate(string itemText, int targetLength)
        {
            // Example: with a target of 10, the abbreviation "[...]" (5 characters) and an
            // 18-character path ending in report.txt, the suffix length is 5 and the result is
            // "[...]t.txt". If the abbreviation is longer than the target, the suffix length is 0
            // and only the abbreviation is returned.
            if (itemText.Length <= targetLength)
                return itemText;

            // Build the text correctly
            int finalLength = Math.Max(_abbreviation.Length, targetLength);
            int suffixLength = finalLength - _abbreviation.Length;

            string suffix = itemText.Substring(itemText.Length - suffixLength, suffixLength);

            return _abbreviation + suffix;
        }

        protected void OnMenuSelected(T item, string filename)
        {
            // The clicked menu item is passed as the sender, not this component.
            if (MenuSelected != null)
                MenuSelected(item, new TextArgs(filename));
        }

        protected void menuItem_Click(object sender, EventArgs e)
        {
            // The sender must be an item created by CreateMenuItem. The dictionary lookup returns
            // the full text rather than the abbreviated display text.
            T menuItem = (T) sender;

            OnMenuSelected(menuItem, _menuItems[menuItem]);
        }

        /// <summary>
        /// Implementations must record the new item in _menuItems, or the lookup in menuItem_Click
        /// throws for that item.
        /// </summary>
        protected abstract T CreateMenuItem(int historyIndex, string text);
    }
}
