namespace TIME.Winforms.Prototyping
{
    /// <summary>
    /// An item of a ComboboxIDCtrl: the Name it shows and the ID it stands for
    /// </summary>
    public class ComboBoxID
    {
        private int _id;
        private string _name;

        public ComboBoxID(int id, string name)
        {
            _id = id;
            _name = name;
        }

        public int ID { get { return _id; } }

        public string Name { get { return _name; } }
    }
}
