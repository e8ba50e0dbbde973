using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TIME.Visualisation.Decorators;

namespace TIME.Winforms.ViewEditing
{
    /// <summary>
    /// Edits the gradient of a RegionFiller: its begin and end colours (picked with a
    /// ColorDialog) and angle, with a preview of the fill.
    /// </summary>
    public class GradientEditor : UserControl
    {
        private RegionFiller regionFiller;
        private readonly Button beginButton = new Button();
        private readonly Button endButton = new Button();
        private readonly NumericUpDown angle = new NumericUpDown();
        private readonly Panel preview = new Panel();
        private bool loading;

        public GradientEditor()
        {
            beginButton.Text = "From";
            beginButton.SetBounds(0, 0, 48, 23);
            beginButton.Click += delegate { pickColor(true); };
            endButton.Text = "To";
            endButton.SetBounds(52, 0, 48, 23);
            endButton.Click += delegate { pickColor(false); };
            angle.SetBounds(104, 1, 46, 20);
            angle.Minimum = 0;
            angle.Maximum = 360;
            angle.ValueChanged += angle_ValueChanged;
            preview.SetBounds(0, 28, 150, 36);
            preview.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            preview.Paint += preview_Paint;
            Controls.AddRange(new Control[] { beginButton, endButton, angle, preview });
            Enabled = false;
        }

        /// <summary>The filler edited; null disables the editor.</summary>
        public RegionFiller RegionFiller
        {
            get { return regionFiller; }
            set
            {
                regionFiller = value;
                Enabled = value != null;
                if (value != null)
                {
                    loading = true;
                    angle.Value = (decimal)Math.Max(0, Math.Min(360, value.GradientAngle));
                    loading = false;
                }
                preview.Invalidate();
            }
        }

        private void pickColor(bool begin)
        {
            if (regionFiller == null)
                return;
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = begin ? regionFiller.BeginColor : regionFiller.EndColor;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                if (begin)
                    regionFiller.BeginColor = dialog.Color;
                else
                    regionFiller.EndColor = dialog.Color;
            }
            preview.Invalidate();
        }

        private void angle_ValueChanged(object sender, EventArgs e)
        {
            if (loading || regionFiller == null)
                return;
            regionFiller.GradientAngle = (float)angle.Value;
            preview.Invalidate();
        }

        private void preview_Paint(object sender, PaintEventArgs e)
        {
            if (regionFiller == null || preview.Width <= 0 || preview.Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(preview.ClientRectangle, regionFiller.BeginColor, regionFiller.EndColor, regionFiller.GradientAngle))
                e.Graphics.FillRectangle(brush, preview.ClientRectangle);
        }
    }
}
