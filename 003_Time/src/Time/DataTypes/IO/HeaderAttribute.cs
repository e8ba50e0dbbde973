using System;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Names, in order, the fields of the header of the files a DataFileIO reads and writes, with a
    /// description of how they are laid out. An attribute tag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HeaderAttribute : Attribute
    {
        private string[] _fields;
        private string _description = "";

        public HeaderAttribute(string[] fields)
        {
            _fields = fields;
        }

        public string[] Fields
        {
            get { return _fields; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
