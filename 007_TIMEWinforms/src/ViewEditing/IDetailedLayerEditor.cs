/*
 * Contract that is given a Layer and exposes a Control.
 */
using System.Windows.Forms;
using TIME.Visualisation;

namespace TIME.Winforms.ViewEditing
{
    public interface IDetailedLayerEditor
    {
        void setLayer(Layer l);

        Control getControl();
    }
}
