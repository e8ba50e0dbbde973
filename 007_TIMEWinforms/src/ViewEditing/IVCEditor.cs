/*
 * Contract with a write-only ViewControl property, plus a read-only Icon image and a read-only
 * Title string.
 */
using System.Drawing;
using TIME.Tools;
using TIME.Tools.Reflection;
using System.Windows.Forms;

namespace TIME.Winforms.ViewEditing
{
    public interface IVCEditor
    {
        ViewControl ViewControl { set;}

        Image Icon { get; }
        string Title { get; }
    }
}
