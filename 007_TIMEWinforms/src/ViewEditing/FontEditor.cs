using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TIME.Winforms.ViewEditing
{
    /// <summary>
    /// Shows PreviewText in the control's Font; its button picks another font with a FontDialog,
    /// which sets Font and so raises FontChanged.
    /// </summary>
    public class FontEditor : UserControl
    {
        private readonly Label preview = new Label();
        private readonly Button button = new Button();

        public FontEditor()
        {
            button.Text = "...";
            button.Dock = DockStyle.Right;
            button.Width = 24;
            button.Font = SystemFonts.DefaultFont;
            button.Click += button_Click;
            preview.Dock = DockStyle.Fill;
            preview.TextAlign = ContentAlignment.MiddleLeft;
            preview.BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(preview);
            Controls.Add(button);
        }

        /// <summary>The text shown in the chosen font.</summary>
        [DefaultValue("")]
        public string PreviewText
        {
            get { return preview.Text; }
            set { preview.Text = value; }
        }

        private void button_Click(object sender, EventArgs e)
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.Font = Font;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Font = dialog.Font;
            }
        }
    }
}
