using System.Windows.Forms;

namespace TIME.Winforms.ViewEditing
{
    /// <summary>
    /// A tab page editing one object (a decorator or layer of a view) in a PropertyGrid, titled
    /// with the object's text.
    /// </summary>
    public class PropertyPage : TabPage
    {
        private readonly PropertyGrid grid = new PropertyGrid();

        public PropertyPage(object item)
        {
            Text = item.ToString();
            grid.Dock = DockStyle.Fill;
            grid.SelectedObject = item;
            Controls.Add(grid);
        }
    }
}
