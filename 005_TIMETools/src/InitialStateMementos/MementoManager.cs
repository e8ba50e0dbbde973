using System;
using System.Collections.Generic;

using TIME.Core;


namespace TIME.Tools.InitialStateMementos
{
	/// <summary>
	/// A memento manager stores the mementos of the objects associated with it.  If the objects change state, 
	/// applying the memento will put the given object back into its state when the memento was was taken.
	/// </summary>
	[Serializable]
	public class MementoManager
    {
		public MementoManager() 
			: base()
			{
			_objToMemento = new Dictionary <object, IMemento> (new ObjectElementComparer());
			}

		private IDictionary <object, IMemento> _objToMemento;
		public int id {get; set;}

        public System.Collections.Generic.ICollection<Object> Keys
        {
            get { return _objToMemento.Keys; }
        }

		public bool containsKey (Object obj)
			{
			return _objToMemento.ContainsKey (obj);
			}
	
		public IMemento memento (Object obj)
            {
            if (!_objToMemento.ContainsKey (obj)) 
				return null;
			return _objToMemento [obj];
            }

        public void associate (IMemento memento, Object obj)
            {
            if (memento == null)
                {
                throw new ArgumentNullException ("memento", "MementoManager.associate method does not handle memento that are null references");
                }
            _objToMemento [obj] = memento;
            }

        public void remove (Object obj)
            {
            if (_objToMemento.ContainsKey (obj)) 
                {
                Object potentialDisposableObject = _objToMemento [obj];
                if (potentialDisposableObject is IDisposable) ((IDisposable)(potentialDisposableObject)).Dispose();
                _objToMemento.Remove (obj);
                }
            }
        
		/// <summary>
		/// Restores all stored objects to the state recorded when the memento was taken
		/// </summary>
		public void applyAllMemento ()
			{
			foreach (Object obj in _objToMemento.Keys)
				{
				_objToMemento [obj].ApplyMementoStateToObject (obj);

				// some objects require a special trigger to react
				if (obj is IHasPostMementoApplicationAction)
					((IHasPostMementoApplicationAction)(obj)).PostMementoApplicationAction();
				}
			}
        }
	}
