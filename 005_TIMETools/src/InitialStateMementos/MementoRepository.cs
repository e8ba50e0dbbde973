/*
 * Groups mementos into per-type lists held in a DictionaryBase keyed by Type; the typed Add files
 * a memento under its reflected type and ignores mementos without one.
 */
using System;
using System.Collections;


namespace TIME.Tools.InitialStateMementos
{
	[Serializable(), Obsolete ("This class is currently unused.")]
	public class MementoRepository : DictionaryBase, IMementoListProvider
	{
		public void Add (ITypedMemento memento)
			{
			if (memento == null || memento.reflectedType == null)
				return;
			
			Type type = memento.reflectedType;
			Add (type, memento);
			}

		public void Add (Type type, IMemento memento)
			{
			if (memento == null)
				return;

			IMementoList list = null;
			// The first memento for a type creates its MementoList. A memento already in the list
			// is not added twice, and null mementos are ignored.
			if (!ContainsKey (type))
				{
				list = new MementoList (type);
				this [type] = list;
				}

			list = this [type];
			if (!list.Contains (memento))
				list.Add (memento);
			}

		public IMementoList this [Type type]
			{
			get {return (IMementoList) Dictionary [type];}
			set {Dictionary [type] = value;}
			}

		public bool ContainsKey (Type type)
			{
			return Dictionary.Contains (type);
			}

		public void Remove (Type type)
			{
			if (ContainsKey (type))
				Dictionary.Remove (type);
			}
	}
}
