using System;
using System.Reflection;
using System.Windows.Forms;
using TIME.Tools.Reflection;

namespace TIME.Winforms
{
    /// <summary>
    /// Base for controls that show and edit one reflected item. Subclasses refresh their display in
    /// valueChanged and providerChanged, and write edits back through itemValue.
    /// </summary>
    public class ReflectedItemControl : UserControl
    {
        private ReflectedItem _item;

        public event EventHandler ControlChanged;

        /// <summary>
        /// The bound item; binding follows its value and provider changes and loads both at once.
        /// </summary>
        public ReflectedItem item
        {
            get { return _item; }
            set
            {
                if (_item != null)
                {
                    _item.ValueChanged -= item_ValueChanged;
                    _item.ProviderChanged -= item_ProviderChanged;
                }
                _item = value;
                if (_item != null)
                {
                    _item.ValueChanged += item_ValueChanged;
                    _item.ProviderChanged += item_ProviderChanged;
                }
                providerChanged();
                if (_item != null)
                    valueChanged();
            }
        }

        protected object itemValue
        {
            get { return _item == null ? null : _item.itemValue; }
            set { if (_item != null) _item.itemValue = value; }
        }

        protected Type itemType
        {
            get { return _item == null ? null : _item.itemType; }
        }

        protected ICustomAttributeProvider attributeProvider
        {
            get { return _item == null ? null : _item.provider; }
        }

        protected virtual void valueChanged()
        {
        }

        protected virtual void providerChanged()
        {
        }

        protected virtual void OnControlChanged(EventArgs e)
        {
            if (ControlChanged != null) ControlChanged(this, e);
        }

        private void item_ValueChanged(object sender, EventArgs e)
        {
            valueChanged();
        }

        private void item_ProviderChanged(object sender, EventArgs e)
        {
            providerChanged();
        }
    }
}
