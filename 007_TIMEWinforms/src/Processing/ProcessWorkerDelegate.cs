/*
 * Lists five gradient directions: vertical, horizontal, diagonal and two centred variants.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace TIME.Winforms.Processing
{
    public enum GradientMode { Vertical, VerticalCenter, Horizontal, HorizontalCenter, Diagonal }

}
