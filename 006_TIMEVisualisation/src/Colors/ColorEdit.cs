using System;
using System.Windows.Forms;

namespace TIME.Visualisation.Colors
{
    /// <summary>
    /// A colour swatch: shows Color and lets the user pick another with a colour dialog on click.
    /// (ColourWell is the swatch of the hybrid scheme dialog, whose clicks and drags that dialog handles.)
    /// </summary>
    public class ColorEdit : Panel
    {
        public event EventHandler ColorChanged;

        public ColorEdit()
        {
            BackColor = System.Drawing.Color.Black;
        }

        public System.Drawing.Color Color
        {
            get { return BackColor; }
            set
            {
                if (value == BackColor)
                    return;
                BackColor = value;
                if (ColorChanged != null)
                    ColorChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (ColorDialog d = new ColorDialog())
            {
                d.Color = Color;
                if (d.ShowDialog(this) == DialogResult.OK)
                    Color = d.Color;
            }
        }
    }
}
