using System.ComponentModel;
using System.Windows.Forms;
using TIME.Tools.Collections;

namespace TIME.Winforms.DataBinding
{
    /// <summary>
    /// This class wraps a <see cref="TIME.Tools.Collections.BindingList"/> with a set of 
    /// <see cref="System.ComponentModel.PropertyDescriptorCollection"/>s. This allows a 
    /// general collection to be bound, and viewed , without us needing to know the specific 
    /// type of the contained elements.
    /// 
    /// </summary>
    public class DescribedBindingListSource : IDescribedBindingListSource
    {
        private BindingList _list;
        private PropertyDescriptorCollection _properties;

        public DescribedBindingListSource (BindingList list, PropertyDescriptorCollection properties)
        {
            _list = list;
            _properties = properties;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return _properties;
        }

        public BindingList GetList()
        {
            return _list;
        }
    }
}
