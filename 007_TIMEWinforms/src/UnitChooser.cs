using System.Windows.Forms;
using TIME.Core;

namespace TIME.Winforms
{
    /// <summary>
    /// A drop-down list of units to choose from; unit is the chosen one.
    /// </summary>
    public class UnitChooser : ComboBox
    {
        public UnitChooser()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// The chosen unit, or null when none is chosen
        /// </summary>
        public Unit unit
        {
            get { return SelectedItem as Unit; }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Add(Unit u)
        {
            Items.Add(u);
        }

        public void AddRange(Unit[] units)
        {
            foreach (Unit u in units)
                Items.Add(u);
        }

        /// <summary>
        /// Chooses the listed unit equal to u. Returns false, leaving the choice as it was, when
        /// no listed unit equals it.
        /// </summary>
        public bool tryFind(Unit u)
        {
            for (int i = 0; i < Items.Count; i++)
                if (Items[i].Equals(u))
                {
                    SelectedIndex = i;
                    return true;
                }
            return false;
        }
    }
}
