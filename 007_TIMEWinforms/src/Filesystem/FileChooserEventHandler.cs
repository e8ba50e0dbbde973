/*
 * Declares the handler signature for file chooser events: a sender plus FileChooserEventArgs.
 */
using TIME.Tools;

namespace TIME.Winforms.Filesystem
{
    public delegate void FileChooserEventHandler(object sender, FileChooserEventArgs fcea);
}
