/*
 * Contract for a named theme that is applied to a ViewControl and supplies an icon image at a
 * requested size.
 */
using System.Drawing;

namespace TIME.Winforms.ViewEditing
{
    public interface IChartThemer
    {
        string Name { get; }
        void ApplyTheme(ViewControl vc);
        Image iconImage(Size size);
    }
}
