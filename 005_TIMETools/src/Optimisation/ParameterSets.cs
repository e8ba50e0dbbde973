using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tools.Reflection;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace TIME.Tools.Optimisation
{
	/// <summary>
	/// A ParameterSets instance represents a composition of any combinaison of nested ParameterSets and 
	/// OptimisationComment. ParameterSets is itself a subject and can thus be observed, typically by 
	/// CalibratedModel instances, which will record the values of accessible members by their accessor path
	/// </summary>
	[Serializable()]
	public class ParameterSets :Subject, IXmlSerializable
	{
		//public fields
		public string informativeText;
		//private members
		protected string _name;
		protected ResizeableData _objValues;
		protected ArrayList _pSets;
		protected Hashtable _recorded;
		private const string PARAMETERSET_COLLECTION_ELEMENT = "ParameterSetCollection";

		/// <summary>
		/// Public constructor
		/// </summary>
		public ParameterSets()
		{
			init();
		}
		/// <summary>
		/// Public constructor
		/// </summary>
		/// <param name="name"></param>
		public ParameterSets(string name) 
		{
			init();
			_name=name;
		}
		/// <summary>
		/// Public constructor
		/// </summary>
		/// <param name="pSets"></param>
		public ParameterSets(ParameterSet[] pSets) 
		{
			init();
			if(pSets==null)
				return;
			int len=pSets.Length;
			for(int i=0;i<len;i++)
				add(pSets[i]);
		}

		/// <summary>
		/// Method to retrieve a reference to the record of objective values
		/// </summary>
		public ResizeableData objValues
		{
			get{return _objValues;}
		}

		/// <summary>
		/// Property for name of the ParameterSets instance
		/// </summary>
		public string name
		{
			get{return _name;}
			set{_name=value;}
		}

		/// <summary>
		/// Property to get the Count of child parameters or ParameterSetCollection
		/// </summary>
		public int Count
		{
			get{return _pSets.Count;}
		}

		/// <summary>
		/// protected Initialisation method
		/// </summary>
		protected void init()
		{
			_name="";
			_pSets=new ArrayList();
			_objValues=new ResizeableData();
			_recorded= new Hashtable();
		}

		/// <summary>
		/// Method to retrieve a ParameterSet or ParameterSets by its index
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public object retrieve(int i)
		{
			int len = Count;
			if(	 i<0
				||i>=len
				)
				return null;
			return _pSets[i];
		}
		/// <summary>
		/// Method to add ParameterSet to the collection
		/// </summary>
		/// <param name="ps"></param>
		public void add(ParameterSet ps) 
		{
			if(ps!=null)
				_objValues.add(ps.objValue);
			_pSets.Add(ps);
			fillData(ps);
		}

		/// <summary>
		/// Method to add ParameterSet to the collection
		/// </summary>
		/// <param name="parameterSets"></param>
		public void add(ParameterSet[] parameterSets)
		{
			for (int i = 0; i < parameterSets.Length; i++)
			{
				add(parameterSets[i]);		
			}
		}

		/// <summary>
		/// Method to add ParameterSets to this.ParameterSets
		/// </summary>
		/// <param name="pss"></param>
		public void add(ParameterSets pss)
		{
			_pSets.Add(pss);
			fillData(pss);
		}

		/// <summary>
		/// Method to add an OptimisationComment to this.ParameterSets
		/// </summary>
		/// <param name="comment"></param>
		public void add(OptimisationComment comment)
		{
			_pSets.Add(comment);
		}

		/// <summary>
		/// Method to add an OptimisationComment to this.ParameterSets
		/// </summary>
		/// <param name="comment"></param>
		public void add(string comment)
		{
			add(new OptimisationComment(comment));
		}

		/// <summary>
		/// Method to unsubscribe obs from all Data observed by this.ParameterSets
		/// </summary>
		/// <param name="obs"></param>
		public void unsubscribeFromRecords(Observer obs) 
		{
			Data[] recs=recorded();
			foreach(Data rec in recs)
			{
                rec.unsubscribe(obs);
			}
		}

		/// <summary>
		/// Method to retrieve an array of Data observed by this.ParameterSets
		/// </summary>
		/// <returns></returns>
		public Data[] recorded() 
		{
			List<Data> l=new List<Data>();
			foreach(object o in _recorded.Values)
			{
				if(o is Data) 
				{
					l.Add((Data)o);
				}
			}
			return l.ToArray();
		}

		/// <summary>
		/// Method to get the Data recorded by this.ParameterSets and corresponding to 
		/// the AccessorMemberInfo ami in the Model
		/// </summary>
		/// <param name="ami"></param>
		/// <returns></returns>
		public ResizeableData recorded(AccessorMemberInfo ami) 
		{
			if(ami==null)
				return null;
			if(!_recorded.ContainsKey(ami))
				return null;
			return (ResizeableData)_recorded[ami];
		}

		/// <summary>
		/// Method to set a Data (actually a ResizeableData) as being recorded by this.ParameterSets and 
		/// corresponding to the AccessorMemberInfo ami in the Model.
		/// Will fill the Data with all values contained in ParameterSets descendants
		/// </summary>
		/// <param name="ami"></param>
		/// <returns></returns>
		public ResizeableData record(AccessorMemberInfo ami)
		{
			if(ami==null)
				return null;
			if(!_recorded.ContainsKey(ami)) 
			{
				ResizeableData d= new ResizeableData();
				_recorded[ami]=d;
				if(_pSets.Count!=0)
					fillData(ami);
				return d;
			}

			return (ResizeableData)_recorded[ami];
		}

		/// <summary>
		/// Method to remove and return a ResizeableData recorded by this.ParameterSets
		/// </summary>
		/// <param name="ami"></param>
		/// <returns></returns>
		public ResizeableData remove(AccessorMemberInfo ami)
		{
			if(ami==null)
				return null;
			ResizeableData d=null;
			if(_recorded.ContainsKey(ami))
			{
				d=(ResizeableData)_recorded[ami];
				if(d!=null)
					d.unsubscribeAll();
				_recorded.Remove(ami);
			}

			return d;
		}

		/// <summary>
		/// Method to fill in all values for a given AccessorMemberInfo with 
		/// all ParameterSets corresponding values
		/// </summary>
		/// <param name="ami"></param>
		private void fillData(AccessorMemberInfo ami)
		{
			if(!_recorded.ContainsKey(ami))
				return;
			ResizeableData d=(ResizeableData)_recorded[ami];
			d.silence = true;
			fillData(this, ami, d);
			d.silence = false;
		}

		/// <summary>
		/// Method to fill in all values for a given ParameterSets and all its children
		/// </summary>
		/// <param name="pss"></param>
		private void fillData(ParameterSets pss) 
		{
			fillObjVal(pss);
			foreach(AccessorMemberInfo ami in _recorded.Keys)
			{
				ResizeableData d= (ResizeableData)_recorded[ami];
				d.silence=true;
				fillData(pss, ami, d);
				d.silence=false;
				d.notify();
			}
		}
		private void fillObjVal(ParameterSets p) 
		{
			int len=p.Count;
			for(int i=0; i<len; ++i) 
			{
				object o=p.retrieve(i);
				if(o is ParameterSet) 
				{
					_objValues.add(((ParameterSet)o).objValue);
				}
				else if(o is ParameterSets) 
				{
					fillObjVal((ParameterSets)o);
				}
			}
		
		}
		private void fillData(ParameterSets p, AccessorMemberInfo ami, ResizeableData data)
		{
			int len=p.Count;
			for(int i=0; i<len; ++i) 
			{
				object o=p.retrieve(i);
				if(o is ParameterSet) 
				{
					data.add(((ParameterSet)o).paramSpec(ami).Value);
				}
				else if(o is ParameterSets) 
				{
					fillData((ParameterSets)o, ami, data);
				}
			}
		}

		/// <summary>
		/// Method to fill in all values for a given ParameterSet
		/// </summary>
		/// <param name="p"></param>
		private void fillData(ParameterSet p)
		{
			foreach(AccessorMemberInfo ami in _recorded.Keys)
			{
				ResizeableData d= (ResizeableData)_recorded[ami];
				d.add(p.paramSpec(ami).Value);
			}
		}

		/// <summary>
		/// Overridden: return a string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string returned = System.Environment.NewLine;
			StringBuilder sb = new StringBuilder("");
			int n = _pSets.Count;
			sb.Append("=================");
			sb.Append(returned);
			sb.Append(formattedName());
			sb.Append("Parameter Sets : ");
			sb.Append(this.informativeText);
			sb.Append(returned);
			sb.Append("=================");
			sb.Append(returned);
			for(int i=0; i<n; i++) 
			{
				sb.Append(_pSets[i].ToString());
			}
			sb.Append(returned);
			sb.Append("=================");
			sb.Append(returned);
			sb.Append(formattedName());
			sb.Append("End Parameter Sets");
			sb.Append(returned);
			sb.Append("=================");
			sb.Append(returned);
			sb.Append(returned);
			return sb.ToString();
		}
		protected string formattedName() 
		{
			if(_name=="")
				return "";
			return _name+System.Environment.NewLine;
		}

		/// <summary>
		/// Method to clear the content of ParameterSets except the observed Data 
        /// (for BatchRun sampling in GSA)
		/// </summary>
		public void Clear()
		{
			_pSets = new ArrayList();
			foreach(AccessorMemberInfo ami in _recorded.Keys)
			{
				((ResizeableData)_recorded[ami]).Clear();
			}
            _objValues.Clear();
		}

        public void reset() 
        {
            _pSets = new ArrayList();
            AccessorMemberInfo[] amis = new AccessorMemberInfo[_recorded.Keys.Count];
            _recorded.Keys.CopyTo(amis, 0);
            foreach (AccessorMemberInfo ami in amis) 
            {
                remove(ami);
            }
            _objValues.Clear();
        }

		public ParameterSet[] GetFlattenedParameterSetTree()
		{
			List<ParameterSet> list = extractParameterSetsFromCollection(this);
			return list.ToArray();
		}

		private static List<ParameterSet> extractParameterSetsFromCollection(ParameterSets pSets)
		{
			List<ParameterSet> list = new List<ParameterSet>();
			for (int i = 0; i < pSets.Count; i++)
			{
				list.AddRange(extractParameterSetsFromObject(pSets.retrieve(i)));
			}

			return list;
		}

		private static IEnumerable<ParameterSet> extractParameterSetsFromObject(object obj)
		{
			List<ParameterSet> list = new List<ParameterSet>();
			ParameterSet set = obj as ParameterSet;
			if (set != null)
			{
				list.Add(set);
			}

			ParameterSets psColl = obj as ParameterSets;
			if (psColl != null)
			{
				list.AddRange(extractParameterSetsFromCollection(psColl));
			}

			return list;
		}

        #region XML Serialisation
        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            // Returns XmlSchema. Since XSD support is relatively new, this method can be 
            // safely left empty.
            return null;
        }
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            bool isReaderEmptyElement = reader.IsEmptyElement;

            // Move past container element
            reader.Read();

            // If the serialized data contained just the container tag, then there is not need to continue reading.
            if (isReaderEmptyElement) { return; }

            // Read in container element tag.
            reader.ReadStartElement(PARAMETERSET_COLLECTION_ELEMENT);

            // Parse out the items in the ParameterSet collection. We assume here that each ParameterSet element
            // is wrapped in a single container tag.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                XmlSerializer formatter = null;

                // Read in the next element in the list.
                if (reader.Name == this.GetType().Name)
                {
                    formatter = new XmlSerializer(this.GetType());
                }
                else if (reader.Name == typeof(OptimisationComment).Name)
                {
                    formatter = new XmlSerializer(typeof(OptimisationComment));
                }
                else if (reader.Name == typeof(ParameterSet).Name)
                {
                    formatter = new XmlSerializer(typeof(ParameterSet));
                }
                else
                {
                    throw new ArgumentException("Unknown type cannot be added to this collection: " + reader.Name);
                }

                // Use element to update tmp collection and move on.
                object item = formatter.Deserialize(reader.ReadSubtree());
                _pSets.Add(item);
                if (item is ParameterSet)
                    _objValues.add(((ParameterSet)item).objValue);
                else if (item is ParameterSets)
                    fillObjVal((ParameterSets)item);

                // Read past container element.
                reader.ReadEndElement();
                reader.MoveToContent();
            }

            // Read past container element.
            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            // Write out container tag for collection items.
            writer.WriteStartElement(PARAMETERSET_COLLECTION_ELEMENT);

            // Serialize certain property.
            for (int i = 0; i < _pSets.Count; i++)
            {
                XmlSerializer formatter = new XmlSerializer(_pSets[i].GetType());
                formatter.Serialize(writer, _pSets[i]);
            }

            writer.WriteEndElement();
        } 
        #endregion
	}
}
