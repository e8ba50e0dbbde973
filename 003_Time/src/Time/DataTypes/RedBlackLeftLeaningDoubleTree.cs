/*
 * Keeps double keys mapped to double values in a left-leaning red-black tree, so lookups, inserts
 * and deletes each walk one path whose length grows with the logarithm of the count. Add and the
 * indexer setter go through Insert, which splits full nodes on the way down and rotates on the way
 * back up. DeleteMin, DeleteMax and Remove push a red link down the search path with MoveRedLeft
 * and MoveRedRight, then restore the shape with FixUp. Every public mutator recolours the root
 * black afterwards, and count follows nodes created and removed. Bounds, Closest, Higher and Lower
 * each walk one root-to-leaf path, remembering the last node passed on each side.
 */
using System;
using System.Collections.Generic;
using TIME.Science.Mathematics.Functions;

namespace TIME.DataTypes
{
	/// <summary>
	/// Red black left leaning tree, with a key of type double and a value of type double.
	/// </summary>
	public sealed class RedBlackLeftLeaningDoubleTree
	{
		/// <summary>
		/// No lower limit was found
		/// </summary>
		private static KeyValuePair<double?, double?> NoLowerLimit = new KeyValuePair<double?, double?>();
		/// <summary>
		/// No upper limit found
		/// </summary>
		private static KeyValuePair<double?, double?> NoUpperLimit = new KeyValuePair<double?, double?>();
		/// <summary>
		/// Use BLACK for bool red black references. 
		/// </summary>
		private const bool BLACK = false;
		/// <summary>
		/// RED for boolean reference.
		/// </summary>
		private const bool RED = true;
		/// <summary>
		/// count the number of things in the list.
		/// </summary>
		private int count;

		/// <summary>
		/// a node class.
		/// </summary>
		private sealed class Node
		{
			/// <summary>
			/// red or black flag.
			/// </summary>
			public bool color;
			/// <summary>
			/// Key
			/// </summary>
			public double key;
			/// <summary>
			/// Lesser entry.
			/// </summary>
			public Node left;
			/// <summary>
			/// Greater entry.
			/// </summary>
			public Node right;
			/// <summary>
			/// Value at this entry.
			/// </summary>
			public double value;

			/// <summary>
			/// Node constructor.
			/// </summary>
			/// <param name="key">The key.</param>
			/// <param name="value">The value.</param>
			public Node(double key, double value)
			{
				this.key = key;
				this.value = value;
				// A new node starts red, so attaching it as a leaf adds no black link and every
				// path keeps the same black count. Insert then repairs any red pair this creates.
				this.color = RED;
			}
		}

		/// <summary>
		/// the node on top.
		/// </summary>
		private Node root;

		/// <summary>
		/// default constructor.
		/// </summary>
		public RedBlackLeftLeaningDoubleTree()
		{
		}

		/// <summary>
		/// values constructor.
		/// </summary>
		/// <param name="values"></param>
		private RedBlackLeftLeaningDoubleTree(IEnumerable<KeyValuePair<double, double>> values)
		{
			// Each pair goes through Add, so a repeated key keeps its last value and count grows
			// only for new keys. The copy constructor passes the source's SortedList, so the pairs
			// arrive in ascending key order.
			foreach (KeyValuePair<double, double> pair in values)
			{
				Add(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// create a new one, with the values of the old one.
		/// </summary>
		/// <param name="values"></param>
		public RedBlackLeftLeaningDoubleTree(RedBlackLeftLeaningDoubleTree values)
			:
			this(values.SortedList())
		{
		}

		/// <summary>
		/// Get the count of the number of things in this list.
		/// </summary>
		public int Count
		{
			get
			{
				// Rises only when Insert creates a node and falls in DeleteMin, DeleteMax and
				// Delete. Overwriting an existing key leaves it unchanged.
				return this.count;
			}
		}

		/// <summary>
		/// An index by the key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public double this[double key]
		{
			get
			{
				// A missing key gives NaN rather than an exception, so callers test with
				// double.IsNaN or Contains. A stored NaN value looks the same as a missing key.
				return Get(this.root, key);
			}
			set
			{
				// Setting works like Add. An existing key has its value replaced and a new key
				// adds a node. The root is forced black because a split at the root can leave it
				// red.
				Insert(ref this.root, key, value);
				this.root.color = BLACK;
			}
		}

		/// <summary>
		/// Return an iterator that lets us iterate through this list.
		/// </summary>
		/// <returns></returns>
		public IEnumerator<KeyValuePair<double, double>> GetEnumerator()
		{
			// Enumeration runs over a freshly built SortedList, so it yields pairs in ascending
			// key order. Changes to the tree during enumeration do not reach the running copy, and
			// each call copies every node.
			return SortedList().GetEnumerator();
		}

		/// <summary>
		/// Get the value associated with the key.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="x"></param>
		/// <returns></returns>
		private static double Get(Node x, double key)
		{
			// Descends like a binary search: it goes left on smaller keys and right on larger
			// ones, and returns NaN when it falls off a leaf.
			if (x == null)
			{
				return Double.NaN;
			}
			if (key < x.key)
			{
				return Get(x.left, key);
			}
			if (key > x.key)
			{
				return Get(x.right, key);
			}
			if (key == x.key)
			{
				return x.value;
			}
			// Reached only for a NaN key, because every comparison with NaN is false.
			return Double.NaN;
		}

		/// <summary>
		/// Is this key in the list?
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool Contains(double key)
		{
			return Contains(this.root, key);
		}

		/// <summary>
		/// Is this key in the list, starting at this node?
		/// </summary>
		/// <param name="x"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		private static bool Contains(Node x, double key)
		{
			if (x == null)
			{
				return false;
			}
			if (key < x.key)
			{
				return Contains(x.left, key);
			}
			if (key > x.key)
			{
				return Contains(x.right, key);
			}
			// A NaN key fails all three comparisons at the first node, so it ends here with false.
			return key == x.key;
		}

		/// <summary>
		/// Write the contents of this binary tree to a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Builds text such as {1, 2}{3, 4} in ascending key order by enumerating this tree.
			string result = "";
			foreach (KeyValuePair<double, double> k in this)
			{
				result += "{" + k.Key + ", " + k.Value + "}";
			}
			return result;
		}

		/// <summary>
		/// Get the sorted list based on the keys.
		/// </summary>
		/// <returns></returns>
		public SortedList<double, double> SortedList()
		{
			SortedList<double, double> sortedList = new SortedList<double, double>();
			if (root == null)
			{
				return sortedList;
			}
			// The stack visits nodes in depth-first order, not key order. SortedList.Add places
			// each key in order itself, and it never meets a duplicate because Insert keeps keys
			// unique.
			List<Node> search_stack = new List<Node>(new[] { root });
			while (search_stack.Count > 0)
			{
				//pull sorted items off of the stack to display them out to
				//the sorted list.
				Node check = search_stack[search_stack.Count - 1];
				search_stack.RemoveAt(search_stack.Count - 1);
				//Add our sorted item to the list.
				sortedList.Add(check.key, check.value);
				//check for left and right items.
				if (check.left != null)
				{
					search_stack.Add(check.left);
				}
				if (check.right != null)
				{
					search_stack.Add(check.right);
				}
			}
			return sortedList;
		}

		/// <summary>
		/// Find the closest x value.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <param name="distance"></param>
		public void Closest(double key, out KeyValuePair<double, double> value, out double distance)
		{
			Node high = null;
			Node low = null;
			// The falling direction makes a key equal to the probe land in high. An exact match
			// therefore has distance zero and is returned from a high branch.
			Bounds(key, InterpolatedFunction.EquationDirection.falling, ref low, ref high, root);
			if (low == null)
				if (high == null)
				{
					// An empty tree gives the default pair (0, 0) with distance Double.MaxValue,
					// so callers should check the distance before using the pair.
					value = new KeyValuePair<double, double>();
					distance = Double.MaxValue;
					return;
				}
				else
				{
					value = new KeyValuePair<double, double>(high.key, high.value);
					distance = high.key - key;
					return;
				}
			else
				if (high == null)
				{
					value = new KeyValuePair<double, double>(low.key, low.value);
					distance = key - low.key;
					return;
				}
			double higherdistance = high.key - key;
			distance = key - low.key;
			// The strict comparison sends ties to the lower key. With keys 1 and 4 and probe 2.5,
			// both distances are 1.5, so the pair for 1 is returned.
			if (higherdistance < distance)
			{
				distance = higherdistance;
				value = new KeyValuePair<double, double>(high.key, high.value);
				return;
			}
			else
			{
				value = new KeyValuePair<double, double>(low.key, low.value);
				return;
			}
		}

		/// <summary>
		/// Get bounding values for this item.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="direction"></param>
		/// <param name="lower"></param>
		/// <param name="upper"></param>
		public void Bounds(double item, InterpolatedFunction.EquationDirection direction, out KeyValuePair<double?, double?> lower, out KeyValuePair<double?, double?> upper)
		{
			Node high = null;
			Node low = null;
			Bounds(item, direction, ref low, ref high, root);
			// A missing side comes back as NoLowerLimit or NoUpperLimit, whose key and value are
			// both null, so callers can test HasValue on the key.
			if (low == null)
			{
				lower = NoLowerLimit;
			}
			else
			{
				lower = new KeyValuePair<double?, double?>(low.key, low.value);
			}
			if (high == null)
			{
				upper = NoUpperLimit;
			}
			else
			{
				upper = new KeyValuePair<double?, double?>(high.key, high.value);
			}
		}

		/// <summary>
		/// Get the higher thing.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public KeyValuePair<double, double> Higher(double key)
		{
			// Each time the walk turns left past a larger key, that key is the best candidate so
			// far. With keys 1, 3, 5 (root 3) and probe 3, the walk steps right at 3, then records
			// 5 and goes left to null, returning 5.
			Node current = root;
			Node higherOne = null;
			while (current != null)
			{
				if (key > current.key)
				{
					current = current.right;
					continue;
				}
				if (key < current.key)
				{
					higherOne = current;
					current = current.left;
					continue;
				}
				// An equal key is passed to the right, so the result is strictly greater than the
				// probe.
				if (key == current.key)
				{
					current = current.right;
					continue;
				}
				break;
			}
			if (higherOne != null)
			{
				return new KeyValuePair<double, double>(higherOne.key, higherOne.value);
			}
			else
			{
				//The higher one doesn't exist, so return big numbers.
				return new KeyValuePair<double, double>(Double.MaxValue, Double.MaxValue);
			}
		}

		/// <summary>
		/// Get the lower key value pair.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public KeyValuePair<double, double> Lower(double key)
		{
			// Mirror of Higher: every smaller key passed on the way right becomes the candidate,
			// and the last one recorded is the closest below.
			Node current = root;
			Node lowerOne = null;
			while (current != null)
			{
				if (key < current.key)
				{
					current = current.left;
					continue;
				}
				if (key > current.key)
				{
					lowerOne = current;
					current = current.right;
					continue;
				}
				// An equal key is passed to the left, so the result is strictly smaller. With keys
				// 1, 3, 5 and probe 3, the walk goes from 3 to 1, records it and stops.
				if (key == current.key)
				{
					current = current.left;
					continue;
				}
				break;
			}
			if (lowerOne != null)
			{
				return new KeyValuePair<double, double>(lowerOne.key, lowerOne.value);
			}
			else
			{
				//The lower one doesn't exist, so return big numbers.
				return new KeyValuePair<double, double>(Double.MaxValue, Double.MaxValue);
			}
		}

		/// <summary>
		/// Get bounding values for this item.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="direction"></param>
		/// <param name="lower"></param>
		/// <param name="upper"></param>
		/// <param name="node"></param>
		private static void Bounds(double item, InterpolatedFunction.EquationDirection direction, ref Node lower, ref Node upper, Node node)
		{
			// Follows one path from node toward a leaf. Nodes passed with the item on their right
			// become lower, and nodes with the item on their left become upper, so the last ones
			// kept are the nearest keys on each side. With keys 1, 3, 5 and item 4, the result is
			// lower 3 and upper 5.
			while (node != null)
			{
				double key = node.key;
				if (item > key)
				{
					lower = node;
					node = node.right;
				}
				else if ((item < key))
				{
					upper = node;
					node = node.left;
				}
				else if (item == key)
				{
					// An equal key is taken as the upper bound when falling and as the lower bound
					// otherwise, and the walk continues to find the other neighbour. With keys 1,
					// 3, 5 and item 3, falling gives 1 and 3, and any other direction gives 3 and
					// 5.
					if (direction == InterpolatedFunction.EquationDirection.falling)
					{
						upper = node;
						node = node.left;
					}
					else
					{
						lower = node;
						node = node.right;
					}
				}
				else
				{
					// Reached only for a NaN item, which fails all three comparisons. Lower and
					// upper keep whatever they already held.
					return;
				}
			}
		}

		/// <summary>
		/// Get the minimum key/value pair.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void MinPair(out double x, out double y)
		{
			// Needs a non-empty tree, because MinNode dereferences its argument and a null root
			// throws NullReferenceException.
			Node node = MinNode(root);
			x = node.key;
			y = node.value;
		}

		/// <summary>
		/// Return a MinNode
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static Node MinNode(Node x)
		{
			// Follows left links to the end, and the leftmost node holds the smallest key.
			if (x.left != null)
			{
				return MinNode(x.left);
			}
			return x;
		}

		/// <summary>
		/// Get the maximum key/value pair.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void MaxPair(out double x, out double y)
		{
			// Needs a non-empty tree for the same reason as MinPair.
			Node node = MaxNode(root);
			x = node.key;
			y = node.value;
		}

		/// <summary>
		/// Return a MaxNode
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static Node MaxNode(Node x)
		{
			if (x.right != null)
			{
				return MaxNode(x.right);
			}
			return x;
		}

		/// <summary>
		/// Minimum key value.
		/// </summary>
		/// <returns></returns>
		public double Min()
		{
			// An empty tree gives NaN instead of throwing, unlike MinPair.
			if (root != null)
			{
				return min(root);
			}
			return Double.NaN;
		}

		/// <summary>
		/// Minimum at this node.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static double min(Node x)
		{
			if (x.left == null)
			{
				return x.key;
			}
			return min(x.left);
		}

		/// <summary>
		/// Maximum key value.
		/// </summary>
		/// <returns></returns>
		public double Max()
		{
			// An empty tree gives NaN instead of throwing, unlike MaxPair.
			if (root != null)
			{
				return max(root);
			}
			return Double.NaN;
		}

		/// <summary>
		/// Find the maximum value starting at this node.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static double max(Node x)
		{
			if (x.right == null)
			{
				return x.key;
			}
			return max(x.right);
		}

		/// <summary>
		/// Add a key/value pair into the list.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void Add(double key, double value)
		{
			Insert(ref this.root, key, value);
			// Insert can leave the root red after splitting it. Recolouring it black adds one
			// black link to every path at once, so balance holds.
			this.root.color = BLACK;
		}


		/// <summary>
		/// Add a node.
		/// </summary>
		/// <param name="h"></param>
		/// <param name="key"></param>
		/// <param name="value"></param>
		private void Insert(ref Node h, double key, double value)
		{
			// h is passed by ref, so a new leaf or a rotated subtree top is written straight back
			// into the parent's link or into root.
			if (h == null)
			{
				count++;
				h = new Node(key, value);
				return;
			}

			// Splitting a node whose two children are red on the way down means the insertion
			// point never sits under a full node. The repairs after the recursive call then stay
			// local.
			if ((h.left != null && h.left.color == RED) &&
				(h.right != null && h.right.color == RED))
			{
				// split 4-node
				h.color = !h.color;
                h.left.color = BLACK;
				h.right.color = BLACK;
			}

			// standard insertion step
			if (key < h.key)
			{
				Insert(ref h.left, key, value);
			}
			else if (key > h.key)
			{
				Insert(ref h.right, key, value);
			}
			else
			{
				// An equal key overwrites the value and creates no node, so count stays the same.
				h.value = value;
			}

			// perform rotations
			if ((h.right != null) && (h.right.color == RED))
			{
				RotateLeft(ref h);
			}
			if (h.left != null)
			{
				if ((h.left.left != null) && (h.left.color == RED) &&
					(h.left.left.color == RED))
				{
					RotateRight(ref h);
				}
				if ((h.left != null) && (h.right != null) &&
					(h.left.color == RED) && (h.right.color == RED))
				{
					ColorFlip(h);
				}
			}
		}

		/// <summary>
		/// Delete the min in this root node.
		/// </summary>
		public void DeleteMin()
		{
			// Needs a non-empty tree, because the recursion dereferences the root. Exactly one
			// node is removed, so count drops by one.
			this.root = DeleteMin(this.root);
			count--;
			if (this.root != null)
			{
				this.root.color = BLACK;
			}
		}

		/// <summary>
		/// Delete the min value starting at this node.
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		private static Node DeleteMin(Node h)
		{
			// handle 3 nodes on critical path via top-down 2-3 tree operations

			if (h.left == null)
			{
				// A node with no left child is the minimum. Black balance means it cannot have a
				// right child either, so returning null removes it outright.
				return null;
			}
			// If the left child and its left child are both black, the left child is a 2-node and
			// removing from it would break balance. MoveRedLeft first borrows a red link from h or
			// its right sibling.
			if (!IsRed(h.left) && !IsRed(h.left.left))
			{
				h = MoveRedLeft(h);
			}
			h.left = DeleteMin(h.left);
			// FixUp, on the way back, removes the right-leaning reds and red pairs that the
			// descent created.
			return FixUp(h);
		}

		/// <summary>
		/// Delete the maximum value in this tree.
		/// </summary>
		public void DeleteMax()
		{
			this.root = DeleteMax(this.root);
			count--;
			if (this.root != null)
			{
				this.root.color = BLACK;
			}
		}

		/// <summary>
		/// Delete the maximum key at this node.
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		private static Node DeleteMax(Node h)
		{
			// Rotating a red left link to the right puts that red on the right-hand path, where
			// the maximum lies and where the red is needed.
			if (IsRed(h.left))
			{
				RotateRight(ref h);
			}

			// With no right child, h holds the largest key here. Because the rotation above did
			// not fire, black balance means it has no left child either.
			if (h.right == null)
			{
				return null;
			}
			// MoveRedRight makes the right child or its left child red before descending, so the
			// node finally removed sits in a 3-node or 4-node.
			if (!IsRed(h.right) && !IsRed(h.right.left))
			{
				h = MoveRedRight(h);
			}
			h.right = DeleteMax(h.right);
			return FixUp(h);
		}

		/// <summary>
		/// Delete the key and the nodes data.
		/// </summary>
		/// <param name="key"></param>
		public void Remove(double key)
		{
			// Unlike DeleteMin and DeleteMax, the count is lowered inside Delete, at the point
			// where the matching node is removed.
			if (!Contains(this.root, key))
			{
				return;
			}
			this.root = Delete(this.root, key);
			if (this.root != null)
			{
				this.root.color = BLACK;
			}
		}

		/// <summary>
		/// Function accepts a node h and a key to be removed and returns the nodes from deletion.
		/// </summary>
		/// <param name="h"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		private Node Delete(Node h, double key)
		{
			// A smaller key descends left after making sure the left side is not a 2-node, the
			// same step as in DeleteMin.
			if (key.CompareTo(h.key) < 0)
			{
				if (!IsRed(h.left) && !IsRed(h.left.left))
				{
					h = MoveRedLeft(h);
				}
				h.left = Delete(h.left, key);
			}
			else
			{
				// For an equal or larger key, a red left link is first rotated right so that a red
				// is available on the right-hand descent.
				if (IsRed(h.left))
				{
					RotateRight(ref h);
				}
				// A match with no right child is at the bottom of the tree and is cut off
				// directly.
				if ((key.CompareTo(h.key) == 0) && (h.right == null))
				{
					count--;
					return null;
				}
				if (!IsRed(h.right) && !IsRed(h.right.left))
				{
					h = MoveRedRight(h);
				}
				// An inner match takes over its successor, the smallest key in the right subtree,
				// and DeleteMin then removes the successor node. Removing 3 from root 3 with
				// children 1 and 5 copies 5 and its value into the root, drops the leaf 5, and
				// leaves root 5 with a red left child 1.
				if (key.CompareTo(h.key) == 0)
				{
					count--;
					h.value = Get(h.right, min(h.right));
					h.key = min(h.right);
					h.right = DeleteMin(h.right);
				}
				else
				{
					h.right = Delete(h.right, key);
				}
			}
			// Each level is repaired on the way back up, so the parent receives a valid
			// left-leaning subtree.
			return FixUp(h);
		}

		/// <summary>
		/// is a less than b?
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		private static bool Less(double a, double b)
		{
			// CompareTo sorts NaN below every other double, unlike the < operator used elsewhere
			// in the class.
			return a.CompareTo(b) < 0;
		}

		/// <summary>
		/// A equal to b?
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		private bool Equal(double a, double b)
		{
			return a.CompareTo(b) == 0;
		}

		/// <summary>
		/// Tells us centers around red/black references
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static bool IsRed(Node x)
		{
			// A null link counts as black, so leaves need no special cases in the colour tests.
			if (x == null)
			{
				return false;
			}
			return x.color;
		}

		/// <summary>
		/// Flip colors.
		/// </summary>
		/// <param name="h"></param>
		private static void ColorFlip(Node h)
		{
			// Toggling all three colours serves two purposes. It splits a black node with two red
			// children, and in MoveRedLeft and MoveRedRight it merges a red parent with two black
			// children. Both children must be non-null.
			h.color = !h.color;
			h.left.color = !h.left.color;
			h.right.color = !h.right.color;
		}

		/// <summary>
		/// Rotate tree nodes left.
		/// </summary>
		/// <param name="h"></param>
		private static void RotateLeft(ref Node h)
		{
			// Turns a red right link into a red left link. The right child x becomes the subtree
			// top and inherits h's colour, and h becomes its red left child, so the black count on
			// every path is unchanged. Callers see the new top through the ref parameter.
			Node x = h.right;
			h.right = x.left;
			x.left = h;
			x.color = h.color;
			h.color = RED;
			h = x;
		}

		/// <summary>
		/// Rotate tree right about a node.
		/// </summary>
		/// <param name="h"></param>
		private static void RotateRight(ref Node h)
		{
			// Mirror of RotateLeft. x.right is h at this point, so the new top takes h's old
			// colour and h turns red.
			Node x = h.left;
			h.left = x.right;
			x.right = h;
			x.color = x.right.color;
			x.right.color = RED;
			h = x;
		}

		// Assuming that h is red and both h.left and h.left.left
		// are black, make h.left or one of its children red.
		private static Node MoveRedLeft(Node h)
		{
			// The flip merges h with both children. If the right sibling has a red left child, the
			// two rotations move that key across so h.left gets a red link, and the second flip
			// splits the result again.
			ColorFlip(h);
			if (IsRed(h.right.left))
			{
				RotateRight(ref h.right);
				RotateLeft(ref h);
				ColorFlip(h);
			}
			return h;
		}

		// Assuming that h is red and both h.right and h.right.left
		// are black, make h.right or one of its children red.
		private static Node MoveRedRight(Node h)
		{
			// When the left child's left child is red, a right rotation borrows from the left
			// side, and the second flip splits the merged node again.
			ColorFlip(h);
			if (IsRed(h.left.left))
			{
				RotateRight(ref h);
				ColorFlip(h);
			}
			return h;
		}

		/// <summary>
		/// Fix the tree up.
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		private static Node FixUp(Node h)
		{
			// Runs on the way back up after each deletion step, in the same order as Insert's
			// repairs: first a right-leaning red, then two reds in a row, then a colour flip.
			if (IsRed(h.right))
			{
				RotateLeft(ref h);
			}
			if (IsRed(h.left) && IsRed(h.left.left))
			{
				RotateRight(ref h);
			}
			if (IsRed(h.left) && IsRed(h.right))
			{
				ColorFlip(h);
			}

			return h;
		}

		/// <summary>
		/// Tells you how many of these trees are colored red.
		/// </summary>
		/// <returns></returns>
		public int SizeRed()
		{
			return SizeRed(this.root);
		}

		/// <summary>
		/// How mamny nodes are red from this one on?
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static int SizeRed(Node x)
		{
			// Adds one for each red node and recurses into both children, so an empty tree gives
			// 0.
			if (x == null)
			{
				return 0;
			}
			if (IsRed(x))
			{
				return 1 + SizeRed(x.left) + SizeRed(x.right);
			}
			else
			{
				return SizeRed(x.left) + SizeRed(x.right);
			}
		}

		/// <summary>
		/// Error checking...
		/// </summary>
		/// <returns></returns>
		public bool Check()
		{
			// The && operator stops at the first check that fails, so later checks run only on
			// trees that passed the earlier ones.
			return IsBST() && Is234() && IsBalanced();
		}

		/// <summary>
		/// Error checking...
		/// </summary>
		/// <returns></returns>
		private bool IsBST()
		{
			// The tree's own Min and Max are the starting bounds, so only the narrowed bounds
			// passed downward can catch a misordered key. An empty tree returns true at the null
			// root before any comparison.
			return IsBST(this.root, Min(), Max());
		}

		//Are the keys in this tree in the min max range.
		//If the list is out of order, retrun false.
		private static bool IsBST(Node x, double min, double max)
		{
			if (x == null)
			{
				return true;
			}
			// Bounds are inclusive, because only keys strictly below min or above max fail.
			if (Less(x.key, min) || Less(max, x.key))
			{
				return false;
			}
			// Each left subtree is capped by this key and each right subtree is floored by it.
			return IsBST(x.left, min, x.key) && IsBST(x.right, x.key, max);
		}

		private bool Is234()
		{
			return Is234(this.root);
		}

		/// <summary>
		/// Check rotation children.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static bool Is234(Node x)
		{
			if (x == null)
			{
				return true;
			}
			// A red right link breaks the left-leaning rule, and a red node whose left child and
			// left grandchild are both red stacks three reds. Either case returns false.
			if (IsRed(x.right))
			{
				return false;
			}
			if (IsRed(x) && IsRed(x.left) && IsRed(x.left.left))
			{
				return false;
			}
			return Is234(x.left) && Is234(x.right);
		}

		private bool IsBalanced()
		{
			int black = 0;     // number of black links on path from root to min
			Node x = this.root;
			// The black nodes on the leftmost path give the target black height, and every other
			// path must match it.
			while (x != null)
			{
				if (!IsRed(x))
				{
					black++;
				}
				x = x.left;
			}
			return IsBalanced(this.root, black);
		}

		/// <summary>
		/// Check color balance
		/// </summary>
		/// <param name="x"></param>
		/// <param name="black"></param>
		/// <returns></returns>
		private static bool IsBalanced(Node x, int black)
		{
			if (x == null)
			{
				// A path that reaches null must have used up the target exactly. With a target of
				// 2, a path holding one black node reaches null with 1 left and fails.
				return black == 0;
			}
			if (!IsRed(x))
			{
				black--;
			}
			return IsBalanced(x.left, black) && IsBalanced(x.right, black);
		}

		/// <summary>
		/// Clear the binary structure.
		/// </summary>
		public void Clear()
		{
			// Dropping the root releases every node at once, and count is reset so that Count
			// agrees.
			this.root = null;
			this.count = 0;
		}

	}
}
