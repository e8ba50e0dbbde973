using System.Drawing;
using TIME.Visualisation;

namespace TIME.Winforms.ViewEditing 
{
    /// <summary>
    /// Editor for a some facets of a Layer
    /// </summary>
    public interface IBasicLayerEditor 
    {
        string Name { get; }

        Image getImage(Size size);

        bool canApplyChanges(Layer l);
        void applyChanges(Layer l);

    }
}
