/*
 * A trackbar whose background stays see-through: it allows a transparent back colour and never
 * paints a background of its own.
 */
using System.Windows.Forms;

namespace TIME.Winforms.ViewEditing
{
    public class CustomTrackBar : TrackBar
    {

        public CustomTrackBar()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // This style must be set before the Transparent assignment below, because WinForms
            // rejects a transparent BackColor without it.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = System.Drawing.Color.Transparent;
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Don't allow the background to paint
        }
    }
}
