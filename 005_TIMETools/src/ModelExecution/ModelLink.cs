using System.Collections.Generic;

using TIME.Core;
using System;
using System.Reflection;

namespace TIME.Tools.ModelExecution
{
	/// <summary>
	/// ModelLink is the connection between 2 models, 
	/// a parent model and a child model. A ModelLink
	/// is a connection that is generally transported by
	/// a model.
	/// A ModelLink is the highest level of a connection.
	/// It's contained in a ModelConnector and it can contains
	/// a ModelConnection.
	/// Example : The model "Economy" has only one link
	/// labelled "capital_formation" to the model "Capital".
	/// The ModelLink called "capital_formation" can contains
	/// in it 3 ModelConnections : one between the fields 
	/// "iCap" and "iCap"; one between the fields "pKe" and pKe;
	/// one between the field "yCa" and the property "tPot"
	/// Therefore ModelLink job is to manage connections and
	/// to pass messages from parent to child model or vise 
	/// versa.
	/// </summary>
	public class ModelLink
	{
		protected IList<ModelConnection> _connections;
		protected ModelConnector _from;
		protected ModelConnector _to;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModelLink"/>
		/// class
		/// </summary>
		/// <param name="from">the parent (source) model</param>
		/// <param name="to">the child (destination) model</param>
		public ModelLink(ModelConnector from, ModelConnector to)
		{
			init(from, to);
		}

		/// <summary>
		///  construct using the models
		/// </summary>
		/// <param name="from">the parent (source) model</param>
		/// <param name="to">the child (destination) model</param>
		public ModelLink(Model from, Model to)
		{
			init(ModelConnector.connector(from), ModelConnector.connector(to));
		}

		/// <summary>
		/// construct an empty instance
		/// </summary>
		protected ModelLink()
		{
		}

		/// <summary>The source of the link</summary>
		public ModelConnector from
		{
			get { return _from; }
		}

		/// <summary>The destination of the link</summary>
		public ModelConnector to
		{
			get { return _to; }
		}

		/// <summary>
		/// List of connections
		/// </summary>
		public IList<ModelConnection> connections
		{
			get { return _connections; }
		}

		protected int id { get; set; }

		/// <summary>
		/// Initializing method for both constructors. Called internally.
		/// </summary>
		/// <param name="fromP">the parent model</param>
		/// <param name="toP">the child model</param>
		private void init(ModelConnector fromP, ModelConnector toP)
		{
			_connections = new List<ModelConnection>();
			check(fromP, toP);
			_from = fromP;
			_from.AddDownlink(this);

			_to = toP;
			_to.AddUplink(this);
		}

		/// <summary>
		/// Executes all connections within this link.
		/// </summary>
		public void runTimeStep()
		{
			foreach (ModelConnection connection in _connections)
			{
				connection.run(_from, _to);
			}
		}

		/// <summary>
		/// Connects fields to a FieldInfo and a FieldInfo.
		/// </summary>
		/// <param name="fromP">a field info</param>
		/// <param name="toP">a field info</param>
		/// <returns>the connection object that may be used to set other stuff</returns>
		public ModelConnection Connect(FieldInfo fromP, FieldInfo toP)
		{
			return internalConnect( fromP, toP );
		}

		/// <summary>
		/// Connects a PropertyInfo and a PropertyInfo.
		/// </summary>
		/// <param name="fromP">a property info</param>
		/// <param name="toP">a property info</param>
		/// <returns>the connection object that may be used to set other stuff</returns>
		public ModelConnection Connect(PropertyInfo fromP, PropertyInfo toP)
		{
			return internalConnect( fromP, toP );
		}

		/// <summary>
		/// Connects fields to a FieldInfo and a property.
		/// </summary>
		/// <param name="fromP">a field info</param>
		/// <param name="toP">a property info</param>
		/// <returns>the connection object that may be used to set other stuff</returns>
		public ModelConnection Connect(FieldInfo fromP, PropertyInfo toP)
		{
			return internalConnect( fromP, toP );
		}

		/// <summary>
		/// Connects fields to a property and a FieldInfo.
		/// </summary>
		/// <param name="fromP">a property info</param>
		/// <param name="toP">a field info</param>
		/// <returns>the connection object that may be used to set other stuff</returns>
		public ModelConnection Connect(PropertyInfo fromP, FieldInfo toP)
		{
			return internalConnect( fromP, toP );
		}

		/// <summary>
		/// Connects two members (fields or properties).
		/// </summary>
		/// <param name="fromP">a member info</param>
		/// <param name="toP">a member info</param>
		/// <returns>the connection object that may be used to set other stuff</returns>
		public ModelConnection Connect(MemberInfo fromP, MemberInfo toP)
		{
			return internalConnect(fromP, toP);
		}

		/// <summary>
		/// Connects two members (fields or properties).
		/// </summary>
		/// <param name="fromP">a member info</param>
		/// <param name="toP">a member info</param>
		/// <returns>the connection object that may be used to set other stuff</returns>
		protected ModelConnection internalConnect(MemberInfo fromP, MemberInfo toP)
		{
			this.check(fromP, toP);
			var result = new ModelConnection(fromP, toP);
			_connections.Add(result);
			return result;
		}

		/// <summary>
		/// Deletes this link from both connectors
		/// </summary>
		public void Delete()
		{
			_from.DownLinks.Remove(this);
			_to.UpLinks.Remove(this);
		}

		/// <summary>
		/// Check that all parameters are non null
		/// </summary>
		private static void check(ModelConnector fromP, ModelConnector toP)
		{
			if (fromP == null || toP == null)
			{
				throw new System.ArgumentException(
					"ModelLink: null reference for Model-Model connection");
			}
		}

		/// <summary>
		/// Check that all parameters are non null
		/// </summary>
		private void check(MemberInfo fromP, MemberInfo toP)
		{
			if (fromP == null || toP == null)
				throw new ArgumentException("ModelLink: null reference for 'field-to-field' connection");
			checkIsMember(fromP, _from.model);
			checkIsMember(toP, _to.model);
		}

		private static void checkIsMember(MemberInfo member, Model model)
		{
			if (!member.DeclaringType.IsAssignableFrom(model.GetType()))
				throw new ArgumentException("ModelLink: field or property " + member.Name + " is not consistent with model " + model.GetType());
		}
	}
}
