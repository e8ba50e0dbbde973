using System.Windows.Forms;
using System.ComponentModel;

namespace TIME.Winforms.Processing
{
    public delegate void WaitDialogDelegate(BackgroundWorker bgw, object[] inputs);

    public delegate object WaitDialogReturnDelegate(BackgroundWorker bgw, object[] inputs);

    public enum GradientMode { Vertical, VerticalCenter, Horizontal, HorizontalCenter, Diagonal }

}
