/*
 * Contract that supplies a BindingList and a PropertyDescriptorCollection, each through a
 * parameterless method.
 */
using System.ComponentModel;
using TIME.Tools.Collections;


namespace TIME.Winforms.DataBinding
{
    public interface IDescribedBindingListSource
    {
        PropertyDescriptorCollection GetProperties();
        BindingList GetList();
    }
}
