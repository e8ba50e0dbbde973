using System;
using System.Reflection;
using TIME.Core;
using TIME.Tools.Reflection;

namespace TIME.Tools.ModelExecution
{
	/// <summary>
	/// ModelConnection is the lowest element of a connection.
	/// A ModelConnection is a connection between a Field or
	/// between a Property or between two Field and Property
	/// in two models.
	/// A Field or a Property can be a value or a scalar.
	/// A ModelConnection is always contained in a ModelLink.
	/// </summary>
	public class ModelConnection
	{
		protected internal AccessorMemberInfo _from;
		protected internal AccessorMemberInfo _to;
		/// <summary>Optional delegate used to assign the data instead of a direct copy</summary>
		public DataAssignment AssignData;

		private string _fromMember;
		private string _fromType;
		private string _toMember;
		private string _toType;

		/// <summary>The <seealso cref="ModelConnector"/> containing this connection</summary>
		public ModelConnector ModelOnLink { get; set; }

		/// <summary>Construct an empty instance</summary>
		protected ModelConnection()
		{
		}

		/// <summary>
		/// Construct a ModelConnection from 2 MemberInfos.
		/// </summary>
		/// <remarks><paramref name="from"/> and <paramref name="to"/> are be of the same datatype.</remarks>
		/// <param name="from">field or property from model</param>
		/// <param name="to">field or property to model</param>
		public ModelConnection(MemberInfo from, MemberInfo to)
		{
			checkFromTo(from, to);
			_from = AccessorMemberInfo.instance(from);
			_to = AccessorMemberInfo.instance(to);
		}

		protected int id { get; set; }

		/// <summary>The source of the connection</summary>
		[Obfuscation(ApplyToMembers = false)]
		public AccessorMemberInfo from
		{
			get { return _from; }
		}

		/// <summary>The destination of the connection</summary>
		[Obfuscation(ApplyToMembers = false)]
		public AccessorMemberInfo to
		{
			get { return _to; }
		}

		/// <summary>Gets and sets the Type.Name of the source model</summary>
		[Obfuscation(ApplyToMembers = false)]
		private string fromType
		{
			get { return _from == null ? _fromType : _from.DeclaringType.AssemblyQualifiedName; }
			set
			{
				_fromType = value;
				tryRemake();
			}
		}

		/// <summary>Gets and sets the Type.Name of the destination model</summary>
		[Obfuscation(ApplyToMembers = false)]
		private string toType
		{
			get { return _to == null ? _toType : _to.DeclaringType.AssemblyQualifiedName; }
			set
			{
				_toType = value;
				tryRemake();
			}
		}

		/// <summary>Gets and sets the name of the source's property/field</summary>
		[Obfuscation(ApplyToMembers = false)]
		private string fromMember
		{
			get { return _from == null ? _fromMember : _from.Name; }
			set
			{
				_fromMember = value;
				tryRemake();
			}
		}

		/// <summary>Gets and sets the name of the destination's property/field</summary>
		[Obfuscation(ApplyToMembers = false)]
		private string toMember
		{
			get { return _to == null ? _toMember : _to.Name; }
			set
			{
				_toMember = value;
				tryRemake();
			}
		}

		/// <summary>Sets the source and destination AccessorMemberInfos if their type and member data are available</summary>
		private void tryRemake()
		{
			if (!String.IsNullOrEmpty(_toType) && !String.IsNullOrEmpty(_fromType) && 
				!String.IsNullOrEmpty(_toMember) && !String.IsNullOrEmpty(_fromMember))
			{
				_to = AccessorMemberInfo.getMemberInfo(Type.GetType(_toType), _toMember);
				_from = AccessorMemberInfo.getMemberInfo(Type.GetType(_fromType), _fromMember);
			}
		}

		/// <summary>
		/// Check that all parameters are non null
		/// </summary>
		private void checkFromTo(MemberInfo from, MemberInfo to)
		{
			if (from == null || to == null)
				throw new ArgumentException("ModelConnexion: null reference for input-output connexion");
		}

		/// <summary>
		/// The method for running a ModelConnection. 
		/// </summary>
		protected internal void run(ModelConnector fromModel, ModelConnector toModel)
		{
			// special assignment method set
			if(AssignData != null) {
				AssignData( fromModel, _from, toModel, _to );
			} else if( _to.IsAssignableFrom( _from ) ) {
				_to.SetValue( toModel.model, _from.GetValue( fromModel.model ) );
			}
			else {
				throw new Exception( "Fields or Properties are of different type within link" );
			}
		}
	}
}
