using System.Collections.Generic;

namespace TIME.Winforms.Prototyping
{
    /// <summary>
    /// The items a ComboboxIDCtrl offers (its dataSource)
    /// </summary>
    public class ComboboxIDList : List<ComboBoxID>
    {
    }
}
