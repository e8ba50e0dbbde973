/*
 * Builds a TreeView of an object graph by reflection: display clears the tree, and treeNode resets
 * the shared _inspectedObjects list and walks public instance fields and properties through parse,
 * recurseParse, parseField, parseProperty, parseCollection and parseIndexedProperty, giving every
 * node a CustomNodeTag. Depth is bounded by maxRecursion, and each collection or integer-indexed
 * property shows at most MAX_ALLOWED_ITEMS_INDEXED_PROPERTIES items. Nodes left unparsed are
 * filled in one level at a time when they are selected, through internalActOnSelectedItemChanged,
 * which subclasses extend together with onUpdatedTreeNodeChildren and onKeyPressedTreeView. A
 * selected node turns back into a ReflectedItem only when its tag names both a member and the
 * instance that declares it.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

using TIME.Tools.Reflection;
using TIME.Tools;

#endregion // Using directives

namespace TIME.Winforms.ReflectedItems {
	/// <summary>
	/// ObjectExplorer is a control for viewing the fields and properties
	/// of an object.
	/// </summary>
	public class ObjectExplorer : UserControl {
		/// <summary>
		/// Cap on the items shown per collection or integer-indexed property; it is also the index
		/// limit, so indices 0 through 19 are tried.
		/// </summary>
		public const int MAX_ALLOWED_ITEMS_INDEXED_PROPERTIES = 20;
		/// <summary>
		/// Upper bound for maxRecursion; the setter clamps any value into 1..10.
		/// </summary>
		public const int MAX_ALLOWED_RECURSION = 10;
		private int _maxRecursion = MAX_ALLOWED_RECURSION;
		/// <summary>
		/// Flags passed to GetFields and GetProperties; initConstructor sets them to Public |
		/// Instance, and bindingAttributes can replace them before display.
		/// </summary>
		private BindingFlags _bindingAttributes;
		/// <summary>
		/// Types whose values get a node but are never expanded; isParsableType checks them by
		/// exact type.
		/// </summary>
		private System.Collections.ArrayList _excludedClasses;
		/// <summary>
		/// Objects already expanded during the current build, so a shared or cyclic reference is
		/// expanded only once; treeNode replaces the list on every build, and lazy expansion
		/// removes and re-adds entries. ArrayList.Contains matches by Equals.
		/// </summary>
		protected System.Collections.ArrayList _inspectedObjects;	
		/// <summary>
		/// Set only by the constructor that takes an editor service; when it is present, a double
		/// click closes the drop-down.
		/// </summary>
		private IWindowsFormsEditorService _editorService;
		private object _object;
		private System.ComponentModel.Container components = null;
		protected TreeView treeObject;
		
		#region CTOR
		/// <summary>
		/// Initializes a new instance of the ObjectView class.
		/// </summary>
		public ObjectExplorer(){
			// This call is required by the Windows.Forms designer.
			InitializeComponent();
			initConstructor();
		}
		
		/// <summary>
		/// Initializes a new instance of the ObjectView class for use at design-time.
		/// </summary>
		/// <param name="editorService">
		/// <see cref="IWindowsForms.EditorService"/> interface implementation
		/// provided by the designer.</param>
		public ObjectExplorer(IWindowsFormsEditorService editorService) {
			// This call is required by the Windows.Forms designer.
			InitializeComponent();
			
			// Keep the reference to the editor service
			_editorService = editorService;
			initConstructor();
		}
		
		/// <summary>
		/// All CTORs delegate to this init method.
		/// </summary>
		private void initConstructor()
		{
			// By default only public instance members are reflected, so static and non-public
			// members stay hidden unless bindingAttributes is changed.
			_bindingAttributes = BindingFlags.Instance | BindingFlags.Public;
			// Create list of types to inspect
			_excludedClasses = new System.Collections.ArrayList();
			_excludedClasses.Add(typeof(string));
			_excludedClasses.Add(typeof(FieldInfo));
			_excludedClasses.Add(typeof(PropertyInfo));
			_excludedClasses.Add(typeof(MethodInfo));
			_excludedClasses.Add(typeof(Type));			
			
			// Print a sample object
			if (DesignMode) {
				DesignModeObjectSample obj = new DesignModeObjectSample();
				inspectedObject = obj;
				display();
			}
		}		
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the object to inspect.
		/// </summary>
		/// <value>Any reference type.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object inspectedObject {
			get {
				return this._object;
			}
			set {
				// Only stores the reference; the tree is not rebuilt until display is called.
				this._object = value;
			}
		}

		[Browsable(false)]
		public TIME.Tools.Reflection.ReflectedItem selectedMember {
			get {
				// Recomputed from the node's tag on every read, so it is null when nothing is
				// selected or when the selected node's tag is incomplete.
				return findSelectedReflectedItem();
			}
		}

		[Browsable(true)]
		public int maxRecursion {
			get {
				return _maxRecursion;
			}
			set {
				// Clamps into 1..MAX_ALLOWED_RECURSION, so 0 gives 1 and 25 gives 10. With 1,
				// recurseParse raises the counter to 1, and parseField's test 1 < 1 fails, so only
				// the root's direct members appear.
				_maxRecursion = Math.Max(1, Math.Min(MAX_ALLOWED_RECURSION, value));
			}
		}
		
		[Browsable(false)]
		public BindingFlags bindingAttributes {
			get {
				return _bindingAttributes;
			}
			set {
				_bindingAttributes = value;
			}
		}

		#endregion // Properties
		
		protected ReflectedItem findSelectedReflectedItem() {
			if (treeObject.SelectedNode != null)
				return findReflectedItem(treeObject.SelectedNode);
			else
				return null;
		}
		
        /// <summary>
        /// Root nodes, collection and indexed items, indexed property headers and repeated objects
        /// lack a member or a declaring instance, so they yield null. The is test also gives null
        /// for a node carrying any other kind of tag.
        /// </summary>
        public static ReflectedItem findReflectedItem(TreeNode node)
        {
            // find the ReflectedItem that belongs to this node
            ReflectedItem item = null;
            if (node.Tag is CustomNodeTag)
            {
                CustomNodeTag cTag = (CustomNodeTag)node.Tag;
                if (cTag.isComplete)
                    item = ReflectedItem.NewItem(cTag.member, cTag.declaringInstance);
            }
            return item;
        }
		
		/// <summary>
		/// Generates a tree-like representation of the <see cref="_object"/> object
		/// and renders it on the TreeView.
		/// </summary>
		public virtual void display() {
			// Clear the form
			treeObject.Nodes.Clear();
			
			// Draw the tree
			TreeNode node = treeNode(_object);
			
			// Add the topmost node			
			treeObject.Nodes.Add(node);
			// Expands the root, then keeps descending while a node has exactly one child, so a
			// chain of single members opens down to the first branch or leaf.
			node.Expand();
			while (node.GetNodeCount(false) == 1)
			{
				node = node.FirstNode;
				node.Expand();
			}
		}

		/// <summary>	
		/// Creates the tree node.
		/// </summary>
		/// <param name="objectGraph">
		/// Graph of object to return TreeNode object for.
		/// </param>
		/// <returns>TreeNode object correspondent to the <c>objectGraph</c>
		/// object</returns>
		public TreeNode treeNode(object objectGraph) {
			// Tree representation of objectGraph
			TreeNode  node = new TreeNode();
			
			// use CustomNodeTag to store a little information about the node as its tag
			// the node's tag must be null because we aren't looking at a actual member of an object, but rather
			// the root of a tree of inspection - but we know the member has been parsed
			node.Tag = new CustomNodeTag(null, null, null, true);
			
			// Create new collection with inspected objects
			_inspectedObjects = new ArrayList();

			// Draw the TreeView with declaring type as root
			if (objectGraph == null) {
				// A null object still yields a one-node tree, so display always has a root to add.
				node.Text = "No object specified";
				return node;
			}
			Type objectType = objectGraph.GetType();
			node.Text = objectType.Name;
			// The root's tag has no member, so selecting it never yields a ReflectedItem, and its
			// memberAlreadyParsed of true keeps selection from parsing it again.
			parseFromTop(objectGraph, node);
			
			return node;
		}
		
		/// <summary>
		/// Parses the <c>obj</c> object adding sub-nodes to the <c>node</c> object.
		/// This method should be called first - it sets the recursionCounter to 0
		/// and the doRecurse boolean to true.
		/// </summary>
		/// <param name="obj">Graph of object to be parsed.</param>
		/// <param name="node">Node under which sub-nodes will be added.</param>
		private void parseFromTop(object obj, TreeNode node) {
			// Starts the counter at 0 with recursion on; recurseParse raises it to 1 for the
			// root's own members.
			parse(obj, node, 0, true);
		}
		
		/// <summary>	
		/// Parses the <c>parsedObject</c> object adding sub-nodes to the <c>node</c>
		/// object. If an object depends on itself, do not infinitely inspect it - 
		/// only a small part should be displayed. We do this my maintaining a list
		/// of inspected objects. If attempting to re-parse an object, just mark the
		/// node as incomplete and continue parsing the rest of the graph.
		/// 
		/// Note that recursion will stop at a certain point when exceeding inspectionLevel number.
		/// </summary>
		/// <param name="parsedObject">Graph of object to be parsed.</param>
		/// <param name="node">Node under which sub-nodes will be added.</param>
		/// <param name="recursionCounter">recursion counter (set to 0 initially)</param>
		private void parse(object parsedObject, TreeNode node, int recursionCounter, bool doRecurse) 
		{
			// If there isn't any object to parse - simply return
			if (parsedObject == null) {
				return;
			}
			
			// Test if this object has already been inspected
			Type objectType = parsedObject.GetType();
			// Boxed primitives, which get here as collection or indexed items, skip the repeat
			// test; otherwise two items holding equal values such as 0.0 would match by Equals and
			// the second would be cut short as a repeat.
			if (_inspectedObjects.Contains(parsedObject) && ! objectType.IsPrimitive)
			{
				// show that this node is incomplete by giving it a null type
				node.Tag = new CustomNodeTag(null, null, parsedObject, false);
				// Replaces the tag with one that has no member or declaring instance, so
				// findReflectedItem returns null for this node and the repeated object gets no
				// children here.
				return;
			}
			else
			{
				// If this object has not been inspected - add it to the collection
				_inspectedObjects.Add(parsedObject);
			}
			
			// recurse on the parsed object
			recurseParse(parsedObject, node, recursionCounter, doRecurse);
		}
		
		/// <summary>
		/// Version of parse used in onMouseDown: the annoying removal of parsedObject
		/// from the _inspection queue is removed/hidden here. This is necessary because
		/// we don't want to expand new nodes with objects whose children are already displayed.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="recursionCounter"></param>
		/// <param name="doRecurse"></param>
		private void parse(TreeNode node, int recursionCounter, bool doRecurse)
		{
			// get the object associated with this node
			object obj = this.customNodeTag(node).memberInstance;
			
			// if there is no child object (i.e., this was a simple node) then return immediately
			if (obj == null)
				return;
			
			// other non-parsable classes will not be recursed on
			if (isParsableType(obj.GetType()))
			{
				// we could actually be re-parsing this node, and the object's children
				_inspectedObjects.Remove(obj);
				
				// reparse it from off the bat
				parse(obj, node, recursionCounter, doRecurse);
			}
		}		
		
		/// <summary>
		/// Recursively parses the <c>object</c> object till the deepest level
		/// of fields and properties.
		/// </summary>
		/// <param name="obj">Graph of object to be parsed.</param>
		/// <param name="node">Node under which sub-nodes will be added.</param>
		private void recurseParse(object obj, TreeNode node, int recursionCounter, bool doRecurse) {
			// update counter
			recursionCounter++;
			
			// Get the type represenetation of the <c>obj</c> object
			Type objectType = obj.GetType();
			
			// Get array of fields with public and non-static (instance) attributes
			FieldInfo[] fields = objectType.GetFields(bindingAttributes);
			
			// Get array of properties with public and non-static (instance) attributes
			PropertyInfo[] properties = objectType.GetProperties(bindingAttributes);
			
			object currentObject = null;

            // Fields are added before properties, so under each node the field children come
            // first, in the order reflection returns them.
            foreach (FieldInfo field in fields)
            {
                // Get the object located in the field
                currentObject = field.GetValue(obj);

                // Null members get no node at all, so an unset field is absent from the tree
                // rather than shown empty.
                if (currentObject != null)
                {
                    // Create a node and add it to the tree
                    TreeNode childNode = new TreeNode(field.Name);

                    // set its tag by passing the reference to obj as the declaring type for this field
                    childNode.Tag = new CustomNodeTag(field, obj, currentObject, doRecurse);

                    node.Nodes.Add(childNode);

                    // Recurse field parsing
                    if (doRecurse)
                        parseField(currentObject, childNode, field, recursionCounter, doRecurse);
                }
            }

            TreeNode childTreeNode;
            bool childParseable;
            foreach (PropertyInfo property in properties)
            {
                // Indexers are handled before the CanRead check because GetValue with a null index
                // list fails for them.
                if (isIndexedProperty(property))
                {
                    parseIndexedProperty(obj, property, node, recursionCounter, doRecurse);
                    continue;
                }
                if (!property.CanRead)
                    continue;

                // Get the value of current property
                currentObject = property.GetValue(obj, null);

                if (currentObject == null || currentObject is Cursor) // cursors are not shown
                    continue;

                // Create a node and add it to the tree
                childTreeNode = new TreeNode(property.Name);
                // A value already in _inspectedObjects is tagged as not yet parsed, so selecting
                // the node later expands it one level through internalActOnSelectedItemChanged.
                childParseable = (doRecurse && ! _inspectedObjects.Contains(currentObject));
                childTreeNode.Tag = new CustomNodeTag(property, obj, currentObject, childParseable);
                
                node.Nodes.Add(childTreeNode);

                
                // Recurse property parsing
				if (doRecurse)
					parseProperty(currentObject, childTreeNode, property, recursionCounter, doRecurse);
            }
        }
		
		/// <summary>
		/// Parses the value of a field.
		/// </summary>
		/// <param name="currentObject">Value of the field.</param>
		/// <param name="fieldNode">Node of the field.</param>
		private void parseField(object currentObject, TreeNode fieldNode, FieldInfo field, int recursionCounter, bool doRecurse) {
			// Check the recursion limit
			if (recursionCounter < maxRecursion) {
				// parse its contents if it has them
                if (isParsableType(field.FieldType))
                {
                    // Both tests use the declared FieldType, not the runtime type: a field
                    // declared as object that holds an ArrayList is reflected as an object, while
                    // a field declared as ArrayList lists its elements instead of Count and
                    // Capacity.
                    if (isCollection(field.FieldType))
                    {
                        parseCollection((ICollection)currentObject, fieldNode, recursionCounter, doRecurse);
                    }
                    else
                    {
                        parse(currentObject, fieldNode, recursionCounter, doRecurse);
                    }
                }
			}
		}
		
		/// <summary>
		/// Parses the value of a property.
		/// </summary>
		/// <param name="currentObject">Value of the property.</param>
		/// <param name="propertyNode">Node of the property.</param>
		private void parseProperty(object currentObject, TreeNode propertyNode, PropertyInfo property, int recursionCounter, bool doRecurse) {
			// The same depth test as parseField; the counter is already one above the parent's, so
			// the root's members (counter 1) are expanded whenever maxRecursion is 2 or more.
			if (recursionCounter < maxRecursion) {
				// parse its contents if it has them
                if (isParsableType(property.PropertyType))
                {
                    if (isCollection(property.PropertyType))
                    {
                        parseCollection((ICollection)currentObject, propertyNode, recursionCounter, doRecurse);
                    }
                    else
                    {
                        parse(currentObject, propertyNode, recursionCounter, doRecurse);
                    }
                }
			}			
		}
		
		/// <summary>
		/// True for indexers such as this[int], which cannot be read with an empty argument list.
		/// </summary>
		private bool isIndexedProperty(PropertyInfo property) {
			return (property.GetIndexParameters().Length > 0);
		}
		
		/// <summary>
		/// Only single-int indexers are enumerated; string-keyed or multi-argument indexers get
		/// just their header node.
		/// </summary>
		private bool isIndexedByOneInteger(PropertyInfo property) {
			ParameterInfo[] parameters = property.GetIndexParameters();
			if ((parameters.Length == 1) && 
				(parameters[0].ParameterType == typeof(int)))
				return true;
			return false;
		}
		
		/// <summary>
		/// Parses collection items.
		/// </summary>
		/// <param name="collection">Contains collection.</param>
		/// <param name="node">Current node.</param>
		private void parseCollection(ICollection collection, TreeNode node, int recursionCounter, bool doRecurse) {
			// Collections use up an extra level: a collection found at counter 3 parses its items
			// at 4, so it shows items only when maxRecursion is at least 5.
			recursionCounter++;
			// just to prevent inclusion of all elements of long lists
			int numItems = 0;
			if (recursionCounter < maxRecursion) {
				// Enumerates the live collection and considers only the first 20 entries; null
				// entries count toward that limit without getting a node.
				foreach (object item in collection) {
					// too many items to quickly parse...
					if (numItems >= MAX_ALLOWED_ITEMS_INDEXED_PROPERTIES)
						break;
					
					if (item != null) {
						// Item nodes are labelled by runtime type name, so a list of doubles shows
						// several nodes all called Double.
						TreeNode itemNode = new TreeNode(item.GetType().Name);
						// don't do reflection on items in the tag for the collection since we don't know
						// which field or property the collection corresponds to
						itemNode.Tag = new CustomNodeTag(null, null, item, doRecurse);
						node.Nodes.Add(itemNode);
						if (doRecurse)
							parse(item, itemNode, recursionCounter, doRecurse);
					}
					numItems++;
				}
			}
		}
		
		/// <summary>
		/// Parses indexed property value (array).
		/// </summary>
		/// <param name="obj">Current object.</param>
		/// <param name="indexedProperty">Property information.</param>
		/// <param name="node">Current node.</param>
        private void parseIndexedProperty(object obj, PropertyInfo indexedProperty, TreeNode node, int recursionCounter, bool doRecurse)
        {
            // handle the actual indexed Property; don't recurse on it because it won't parse
            TreeNode propertyNode = new TreeNode(indexedProperty.Name);
            // don't recurse on the actual indexedProperty node because recursion won't work on indexed properties
            // we'll look at potentially recursing within the for loop below
            propertyNode.Tag = new CustomNodeTag(null, obj, null, doRecurse);
            // The header's tag has a declaring instance but no member or value, so it gives no
            // ReflectedItem and adds nothing when it is selected.
            node.Nodes.Add(propertyNode);

            if (isIndexedByOneInteger(indexedProperty))
            {
                int i = 0;
                // Reads indices 0, 1, 2 and so on until the limit or the first index that throws;
                // for a list of 3 items, reading index 3 ends the loop.
                while (i < MAX_ALLOWED_ITEMS_INDEXED_PROPERTIES)
                {
                    try
                    {
                        object item = indexedProperty.GetValue(obj, new object[] { i });

                        if (item != null)
                        {
                            TreeNode itemNode = new TreeNode(item.GetType().Name);
                            // The tag keeps obj as its declaring instance but has no member, so
                            // findReflectedItem still returns null for these items.
                            itemNode.Tag = new CustomNodeTag(null, obj, item, doRecurse);
                            propertyNode.Nodes.Add(itemNode);

                            // recurse on the parsed object
                            if (doRecurse)
                                parse(item, itemNode, recursionCounter, doRecurse);
                        }
                        // Reached only after a successful read; a null item gets no node but still
                        // advances the index.
                        ++i;
                    }
                    // results from exceeding one of the list's indices
                    catch (ArgumentOutOfRangeException)
                    {
                        break;
                    }
                    catch (TargetInvocationException)
                    {
                        // Reflection wraps exceptions thrown inside the getter in
                        // TargetInvocationException, so an ArrayList indexer reading past Count
                        // ends the loop here.
                        break;
                    }
                }
            }
        }
		
		/// <summary>
		/// Checks whether the given type is one that should be parsed.
		/// </summary>
		/// <param name="type"/>
		/// <returns>Value specifying whether the type should be parsed.</returns>
		private bool isParsableType(Type type) {
			// Value types (IsClass is false) and the excluded types become leaves; the exclusion
			// is an exact-type match, so a subclass of an excluded type is still expanded.
			return (type.IsClass && ! _excludedClasses.Contains(type));
		}
		
		// use "ICollection" rather than "Collection" because we can't get the type of
		// the collection from the containing type (like with "IEnumerator", can't
		// get the type of the collection from its IEnumerator.
		/// <summary>
		/// Checks whether the given type implements the "ICollection" interface
		/// and thus can be casted to a collection type insted of simple object.
		/// </summary>
		/// <param name="type">Type information</param>
		/// <returns>Value specifying whether the collection can be casted to
		/// collection type</returns>
		private bool isCollection(Type type) {
			// Asks the type and each base class, stopping before Object, for an interface named
			// ICollection, and returns true if any of them is the non-generic
			// System.Collections.ICollection; generic ICollection<T> has a different name and does
			// not match.
			ArrayList interfaces = new ArrayList();
			Type iCollectionType = typeof(ICollection);
			Type iType = type;
			// probably a more elegant way to do this using reflection
			interfaces.Add(iType.GetInterface(iCollectionType.Name));
			while ((iType.BaseType != typeof(Object)) && (iType.BaseType != null))
			{
				iType = iType.BaseType;
				interfaces.Add(iType.GetInterface(iCollectionType.Name));
			}
			return interfaces.Contains(iCollectionType);
		}
		
		#region Treeview Handling
		private void treeObject_MouseDown(object sender, MouseEventArgs e) {
			onTreeObjectMouseDown(e);
		}
		
		/// <summary>
		/// Selecting on any mouse button makes a right click target the node under the cursor.
		/// Setting SelectedNode also raises AfterSelect when the node changes, so
		/// onSelectedItemChanged can run twice for one click; memberAlreadyParsed keeps the second
		/// run from parsing again.
		/// </summary>
		protected void onTreeObjectMouseDown(MouseEventArgs e)
		{
			// get the node at this point
			treeObject.SelectedNode = treeObject.GetNodeAt(e.X, e.Y);
			
			// act once the selected item has changed
			onSelectedItemChanged();
		}

        /// <summary>
        /// Hook called after a node's children have been added lazily; it does nothing here.
        /// </summary>
        protected virtual void onUpdatedTreeNodeChildren(TreeNode node)
        {
        }
		#endregion
		
		#region Tag handling functions

        /// <summary>
        /// Every node this class builds carries a CustomNodeTag, so the cast holds for them.
        /// </summary>
        protected CustomNodeTag customNodeTag(TreeNode node)
        {
            return (CustomNodeTag)node.Tag; // will fail if invalid tag
        }

        /// <summary>
        /// Stores a little bit of information about the node as its tag:
        /// 		1) The member with which the node is associated (null if not)
        /// 		2) Whether this node was incomplete when created
        /// </summary>
        public class CustomNodeTag
        {
            /// <summary>
            /// The field or property the node stands for; null for the root, collection and indexed
            /// items, indexed property headers and repeated objects.
            /// </summary>
            public MemberInfo member;
            /// <summary>
            /// The object that owns member, which ReflectedItem needs to reach the member's value.
            /// </summary>
            public object declaringInstance;
            /// <summary>
            /// The member's value when the node was built; lazy expansion reflects over this stored
            /// reference and does not read the member again.
            /// </summary>
            public object memberInstance;
            /// <summary>
            /// False means selecting the node should add its children; the root and nodes built
            /// with recursion on start as true.
            /// </summary>
            public bool memberAlreadyParsed;

            public CustomNodeTag(MemberInfo member, object declaringInstance, object memberInstance, bool memberAlreadyParsed)
            {
                this.member = member;
                this.declaringInstance = declaringInstance;
                this.memberInstance = memberInstance;
                this.memberAlreadyParsed = memberAlreadyParsed;
            }

            public bool isComplete
            {
                get
                {
                    // Both parts are needed to build a ReflectedItem; memberInstance is not
                    // checked here.
                    return member != null && declaringInstance != null;
                }
            }
        }
		#endregion
		#region Code to handle opening the treeview
		
		#region Clean resources Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Forms Designer generated code
		/// <summary>
		/// Initializes the ObjectView form.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeObject = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// treeObject
			// 
			this.treeObject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeObject.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeObject.ImageIndex = -1;
			this.treeObject.Location = new System.Drawing.Point(0, 0);
			this.treeObject.Name = "treeObject";
			this.treeObject.SelectedImageIndex = -1;
			this.treeObject.Size = new System.Drawing.Size(216, 256);
			this.treeObject.TabIndex = 1;
			this.treeObject.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeObject_MouseDown);
			this.treeObject.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeObject_KeyPress);
			this.treeObject.DoubleClick += new System.EventHandler(this.treeObject_DoubleClick);
			this.treeObject.AfterSelect += new TreeViewEventHandler(treeObject_AfterSelect);
			// 
			// ObjectExplorer
			// 
			this.Controls.Add(this.treeObject);
			this.Name = "ObjectExplorer";
			this.Size = new System.Drawing.Size(216, 256);
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Used only at design-time to provide a sample of how the
		/// <see cref="ObjectView"/> control works.
		/// </summary>
		private class DesignModeObjectSample {
			public double input = 0;
			public double output = 0;
			public double parameter = 0;
			
			public DesignModeObjectSample() {
			}
		}
		#endregion

        /// <summary>
        /// Raised after each selection change with the selected ReflectedItem, which may be null.
        /// </summary>
        public event SelectedItemChangedHandler SelectedItemChanged;

		private void onSelectedItemChanged()
		{
			// Subclasses update the tree before listeners are told, so handlers see any children
			// that were just added.
			internalActOnSelectedItemChanged();
			
			// and if anyone is listening tell them too
			if (SelectedItemChanged != null)
				SelectedItemChanged(this, new ReflectedItemEventArgs(this.selectedMember));
		}
		
        // when the selected item is changed in the tree, parse the children
        // of the newly selected node if that has not been done yet
        protected virtual void internalActOnSelectedItemChanged()
        {
            // get the current node
            TreeNode node = treeObject.SelectedNode;

            // A click on empty space leaves no node selected.
            if (node == null)
                return;

            // get the tag, which will be a CustomNodeTag
            CustomNodeTag tag = customNodeTag(node);

            // we might reselect a node and we don't want to repasrse it.
            if (!tag.memberAlreadyParsed)
            {
                // parse the node
                tag.memberAlreadyParsed = true;
                bool doRecurse = false; // don't recurse during onSelectedItemChange since that
                // will add an arbitrary number of nodes to the tree
                parse(node, 0, doRecurse);

                // invoke a virtual function so that it's easier to extend ObjectView's functionality
                onUpdatedTreeNodeChildren(node);
            }
        }
		
		// when a TAB occurs, mark the current node as a member whose value is to be recorded
		// when it's equal to space, mark it as well
		private void treeObject_KeyPress(object sender, KeyPressEventArgs e)
		{
			onKeyPressedTreeView(e);
		}
		
		/// <summary>
		/// An overridable function for the handling of key presses
		/// </summary>
		/// <param name="e">KeyPressEventEarsg object containing information about the key that was pressed</param>
		protected virtual void onKeyPressedTreeView(KeyPressEventArgs e)
		{

		}

        /// <summary>
        /// Only the constructor that takes an editor service sets _editorService, so on an ordinary
        /// form this handler does nothing.
        /// </summary>
        private void treeObject_DoubleClick(object sender, EventArgs e)
        {
            // Close the control when user double-clicks an item in the list
            if (_editorService != null)
                _editorService.CloseDropDown();
        }

        private void treeObject_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Keyboard navigation also changes the selection, so it triggers the same lazy parsing
            // as a click.
            onSelectedItemChanged();
        }
    }
}
