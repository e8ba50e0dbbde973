using System.Windows.Forms;

namespace TIME.Winforms.Designers
{
    /// <summary>
    /// A dialog editing the options of a colour scheme (e.g. the bias of a
    /// BiasedContinuousColorScheme) in a PropertyGrid; changes go straight to the scheme.
    /// </summary>
    public class ColorSchemeOptionGrid : Form
    {
        public ColorSchemeOptionGrid(object scheme)
        {
            Text = "Colour scheme options";
            Width = 320;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.SelectedObject = scheme;
            Button close = new Button();
            close.Text = "Close";
            close.Dock = DockStyle.Bottom;
            close.DialogResult = DialogResult.OK;
            Controls.Add(grid);
            Controls.Add(close);
            AcceptButton = close;
        }
    }
}
