using TIME.Tools;
using TIME.Visualisation.Animation.MapAnimation;

namespace TIME.Winforms.Filesystem
{
    public delegate void FileChooserEventHandler(object sender, FileChooserEventArgs fcea);
}
