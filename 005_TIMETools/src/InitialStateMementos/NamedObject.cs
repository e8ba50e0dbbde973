namespace TIME.Tools.InitialStateMementos
    {
    public abstract class NamedObject
        {
        protected string _name;
        protected NamedObject()
            {
            _name = "";
            }

        /// <summary>
        /// gets/sets a textual name for this object
        /// </summary>
        virtual public string name 
            { 
            get {return _name;}
            set {_name = value;}
            }
        }
    }
