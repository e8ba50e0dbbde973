/*
 * Keeps keys of any IComparable type mapped to values in a left-leaning red-black tree, using the
 * same top-down split on insert and red-pushing delete as the double-keyed tree. All ordering goes
 * through Key.CompareTo, so the key type's own comparison decides both order and equality. insert
 * and the delete helpers return the new subtree top, which every caller stores back into its
 * parent link, and each public mutator then recolours the root black. No element count is kept.
 * Get, Min and Max return default values for a missing key or an empty tree instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace TIME.DataTypes
{
	/// <summary>
	/// Left leaning red black tree with a comparable key and a value.
	/// </summary>
	/// <typeparam name="Key"></typeparam>
	/// <typeparam name="Value"></typeparam>
	public class RedBlackLeftLeaningTree<Key, Value> where Key : IComparable
	{
		/// <summary>
		/// no bounds.
		/// </summary>
		public static KeyValuePair<Key, Value> NoLowerLimit = new KeyValuePair<Key, Value>();
		/// <summary>
		/// no bounds.
		/// </summary>
		public static KeyValuePair<Key, Value> NoUpperLimit = new KeyValuePair<Key, Value>();
		/// <summary>
		/// Black is false
		/// </summary>
		private const bool BLACK = false;
		/// <summary>
		/// Red is true.
		/// </summary>
		private const bool RED = true;
		/// <summary>
		/// The root of the tree.
		/// </summary>
		private Node root;

		/// <summary>
		/// use this a lot.
		/// </summary>
		public class Node
		{
			/// <summary>
			/// red /black information
			/// </summary>
			public bool color;
			/// <summary>
			/// key
			/// </summary>
			public Key key;
			/// <summary>
			/// Lesser hierarchy.
			/// </summary>
			public Node left;
			/// <summary>
			/// Greater node.
			/// </summary>
			public Node right;
			/// <summary>
			/// Value
			/// </summary>
			public Value value;

			/// <summary>
			/// Node constructor
			/// </summary>
			/// <param name="key"></param>
			/// <param name="value"></param>
			public Node(Key key, Value value)
			{
				this.key = key;
				this.value = value;
				// New nodes are red, so a fresh leaf changes no path's black count.
				this.color = RED;
			}
		}

		/// <summary>
		/// Retrieve the value with just the key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public Value Get(Key key)
		{
			return get(this.root, key);
		}

		/// <summary>
		/// Function to retrieve the value using a node and a key.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		private static Value get(Node x, Key key)
		{
			/*Start at the root of the tree, if the key is less than the value of the root move to the left child of the root
			 and check again. Likewise if the key is greater than the value of the root move to the right child of the root.
			 When the key is equal to the value of the node return the value of the node. If there are no more nodes,
			return the default value as the key was not found in the tree.
			 */
			if (x == null)
			{
				return default(Value);
			}
			int compareResult = key.CompareTo(x.key);
			if (compareResult < 0)
			{
				return get(x.left, key);
			}
			if (compareResult > 0)
			{
				return get(x.right, key);
			}
			// A default(Value) result is ambiguous: it can mean the key is absent or that the
			// stored value equals the default. Contains tells the two apart.
			return x.value;
		}

		/// <summary>
		/// Search for the key start at this tree.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool Contains(Key key)
		{
			return RedBlackLeftLeaningTree<Key, Value>.Contains(this.root, key);
		}

		/// <summary>
		/// Search for the key start at this node.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		private static bool Contains(Node x, Key key)
		{
			if (x == null)
			{
				return false;
			}
			// cmp is zero when the key type's CompareTo reports the keys as equal, and that counts
			// as found.
			int cmp = key.CompareTo(x.key);
			if (cmp < 0)
			{
				return Contains(x.left, key);
			}
			if (cmp > 0)
			{
				return Contains(x.right, key);
			}
			return true;
		}

		/// <summary>
		/// Get bounding values for an item.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="lower"></param>
		/// <param name="upper"></param>
		public void Bounds(Key item, out KeyValuePair<Key, Value> lower, out KeyValuePair<Key, Value> upper)
		{
			Node lowerNode = null;
			Node upperNode = null;
			Bounds(item, ref lowerNode, ref upperNode, this.root);
			// NoLowerLimit and NoUpperLimit are default pairs, so the key is null for reference
			// types and zero for numeric ones. For numeric keys, a missing bound looks like key 0.
			// These are public static fields shared by every tree with the same Key and Value.
			if (lowerNode == null)
			{
				lower = NoLowerLimit;
			}
			else
			{
				lower = new KeyValuePair<Key, Value>(lowerNode.key, lowerNode.value);
			}
			if (upperNode == null)
			{
				upper = NoUpperLimit;
			}
			else
			{
				upper = new KeyValuePair<Key, Value>(upperNode.key, upperNode.value);
			}

		}

		/// <summary>
		/// Get bounding values, start at this node.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="lower"></param>
		/// <param name="upper"></param>
		/// <param name="node"></param>
		private static void Bounds(Key item, ref Node lower, ref Node upper, Node node)
		{
			while (node != null)
			{
				// Only the sign of CompareTo matters. Nodes passed with the item on their left
				// become upper, and nodes with the item on their right become lower. With keys 1,
				// 3, 5 and item 4, the result is lower 3 and upper 5.
				double compareResult = item.CompareTo(node.key);
				if (compareResult < 0.0)
				{
					upper = node;
					node = node.left;
				}
				else if (compareResult > 0.0)
				{
					lower = node;
					node = node.right;
				}
				else
				{
					// An exact match becomes the upper bound and ends the search at once, so lower
					// keeps only the closest smaller key met higher up this path.
					upper = node;
					return;
				}
			}
		}

		/// <summary>
		/// Minimum key value.
		/// </summary>
		/// <returns></returns>
		public Key Min()
		{
			if (this.root == null)
			{
				// The returned default(Key) can equal a real stored key, such as 0 for numeric
				// keys.
				return default(Key);
			}
			return RedBlackLeftLeaningTree<Key, Value>.min(this.root);
		}

		/// <summary>
		/// Minimum key at this node.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static Key min(Node x)
		{
			// Follows left links until none remain, and that leftmost node holds the smallest key.
			if (x.left == null)
			{
				return x.key;
			}
			else
			{
				return RedBlackLeftLeaningTree<Key, Value>.min(x.left);
			}
		}

		/// <summary>
		/// Maximum key value. 
		/// </summary>
		/// <returns></returns>
		public Key Max()
		{
			if (this.root == null)
			{
				// The returned default(Key) can equal a real stored key, the same as with Min.
				return default(Key);
			}
			return RedBlackLeftLeaningTree<Key, Value>.max(this.root);
		}

		/// <summary>
		/// maximum key starting at this node.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static Key max(Node x)
		{

			if (x.right == null)
			{
				return x.key;
			}
			else
			{
				return RedBlackLeftLeaningTree<Key, Value>.max(x.right);
			}
		}

		/// <summary>
		/// Add a value to the list.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void Add(Key key, Value value)
		{
			// insert returns the possibly rotated top. Storing it in root and recolouring it black
			// keeps the root black after a split at the top.
			this.root = RedBlackLeftLeaningTree<Key, Value>.insert(this.root, key, value);
			this.root.color = BLACK;
		}

		/// <summary>
		/// Little recursive function to insert a node.
		/// </summary>
		/// <param name="h"></param>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private static Node insert(Node h, Key key, Value value)
		{
			if (h == null)
			{
				// The new leaf is returned, and the caller hooks it into its parent link.
				return new Node(key, value);
			}
			// This is the same top-down split as in the double tree. Both children are red here,
			// so toggling makes them black and makes h red, passing one key up to the parent.
			if ((h.left != null && h.left.color == RED) &&
				(h.right != null && h.right.color == RED))
			{
				// split 4-node
				h.color = !h.color;
				h.left.color = !h.left.color;
				h.right.color = !h.right.color;
			}

			// standard insertion step
			int compareResult = key.CompareTo(h.key);
			if (compareResult < 0)
			{
				h.left = RedBlackLeftLeaningTree<Key, Value>.insert(h.left, key, value);
			}
			else if (compareResult > 0)
			{
				h.right = RedBlackLeftLeaningTree<Key, Value>.insert(h.right, key, value);
			}
			else
			{
				// An equal key replaces the value, and no duplicate node is made.
				h.value = value;
			}

			// perform rotations
			if ((h.right != null) && (h.right.color == RED))
			{
				RedBlackLeftLeaningTree<Key, Value>.rotateLeft(ref h);
			}
			if ((h.left != null) && (h.left.left != null) && (h.left.color == RED) &&
				(h.left.left.color == RED))
			{
				RedBlackLeftLeaningTree<Key, Value>.rotateRight(ref h);
			}
			if ((h.left != null) && (h.right != null) &&
				(h.left.color == RED) && (h.right.color == RED))
			{
				RedBlackLeftLeaningTree<Key, Value>.colorFlip(h);
			}
			return h;
		}

		/// <summary>
		/// Delete the minimum key value.
		/// </summary>
		public void DeleteMin()
		{
			// Needs a non-empty tree, because deleteMin dereferences the root.
			this.root = RedBlackLeftLeaningTree<Key, Value>.deleteMin(this.root);
			if (this.root != null)
				this.root.color = BLACK;
		}

		/// <summary>
		/// Recursive delete, starting at this node for the minimum key.
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		private static Node deleteMin(Node h)
		{

			// handle 3 nodes on critical path via top-down 2-3 tree operations 

			if (h.left == null)
			{
				// A node with no left child is the minimum. Black balance means it has no right
				// child either, so null drops it.
				return null;
			}
			// When the left child and its left child are both black, moveRedLeft borrows a red
			// link so the removal does not come from a 2-node.
			if (!RedBlackLeftLeaningTree<Key, Value>.isRed(h.left) && !RedBlackLeftLeaningTree<Key, Value>.isRed(h.left.left))
			{
				h = RedBlackLeftLeaningTree<Key, Value>.moveRedLeft(h);
			}
			h.left = RedBlackLeftLeaningTree<Key, Value>.deleteMin(h.left);
			return RedBlackLeftLeaningTree<Key, Value>.fixUp(h);
		}

		/// <summary>
		/// Delete the maximum key
		/// </summary>
		public void DeleteMax()
		{
			this.root = RedBlackLeftLeaningTree<Key, Value>.deleteMax(this.root);
			if (this.root != null)
				this.root.color = BLACK;
		}

		/// <summary>
		/// Delete the maximum key, starting at this node.
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		private static Node deleteMax(Node h)
		{
			// A red left link is rotated onto the right-hand path, where the maximum lies.
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(h.left))
			{
				RedBlackLeftLeaningTree<Key, Value>.rotateRight(ref h);
			}
			// With no right child, h is the largest key, and it has no left child because the
			// rotation above did not fire.
			if (h.right == null)
			{
				return null;
			}
			// moveRedRight makes sure the right-hand descent enters a 3-node or 4-node.
			if (!RedBlackLeftLeaningTree<Key, Value>.isRed(h.right) && !RedBlackLeftLeaningTree<Key, Value>.isRed(h.right.left))
			{
				h = RedBlackLeftLeaningTree<Key, Value>.moveRedRight(h);
			}
			h.right = RedBlackLeftLeaningTree<Key, Value>.deleteMax(h.right);
			return RedBlackLeftLeaningTree<Key, Value>.fixUp(h);
		}

		/// <summary>
		/// Remove a value from the tree.
		/// </summary>
		/// <param name="key"></param>
		public void Remove(Key key)
		{
			// The root can come back red or null after deletion, so it is recoloured only when
			// present. There is no count to adjust.
			if (!this.Contains(key))
				return;
			this.root = RedBlackLeftLeaningTree<Key, Value>.delete(this.root, key);
			if (this.root != null)
				this.root.color = BLACK;
		}

		/// <summary>
		/// Remove a value from the tree, starting at this node.
		/// </summary>
		/// <param name="h"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		private static Node delete(Node h, Key key)
		{
			// A smaller key descends left, after borrowing a red link when the left side is a
			// 2-node.
			if (key.CompareTo(h.key) < 0)
			{
				if (!RedBlackLeftLeaningTree<Key, Value>.isRed(h.left) && !RedBlackLeftLeaningTree<Key, Value>.isRed(h.left.left))
				{
					h = RedBlackLeftLeaningTree<Key, Value>.moveRedLeft(h);
				}
				h.left = RedBlackLeftLeaningTree<Key, Value>.delete(h.left, key);
			}
			else
			{
				// For an equal or larger key, a red left link is rotated right first so that a red
				// is available for the right-hand descent.
				if (RedBlackLeftLeaningTree<Key, Value>.isRed(h.left))
				{
					RedBlackLeftLeaningTree<Key, Value>.rotateRight(ref h);
				}
				// A match with no right child sits at the bottom and is cut off directly.
				if ((key.CompareTo(h.key) == 0) && (h.right == null))
					return null;
				if (!RedBlackLeftLeaningTree<Key, Value>.isRed(h.right) && !RedBlackLeftLeaningTree<Key, Value>.isRed(h.right.left))
				{
					h = RedBlackLeftLeaningTree<Key, Value>.moveRedRight(h);
				}
				if (key.CompareTo(h.key) == 0)
				{
					// An inner match is overwritten with its successor, the smallest key in the
					// right subtree, and deleteMin then removes that successor node. The value is
					// read with get before the key is replaced.
					h.value = get(h.right, min(h.right));
					h.key = min(h.right);
					h.right = deleteMin(h.right);
				}
				else
				{
					h.right = delete(h.right, key);
				}
			}
			return RedBlackLeftLeaningTree<Key, Value>.fixUp(h);
		}

		/// <summary>
		/// Is a less than b?
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		private static bool less(Key a, Key b)
		{
			// Used only by the isBST check.
			return a.CompareTo(b) < 0;
		}

		/// <summary>
		/// Is a and b equal?
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		private bool eq(Key a, Key b)
		{
			return a.CompareTo(b) == 0;
		}

		/// <summary>
		/// Hey is the color red? 
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static bool isRed(Node x)
		{
			if (x == null)
			{
				return false;
			}
			// A null link counts as black, so leaves need no special handling.
			return x.color == RED;
		}

		/// <summary>
		/// Flip colors.
		/// </summary>
		/// <param name="h"></param>
		private static void colorFlip(Node h)
		{
			// Both children must be non-null. The flip splits a black node with two red children
			// or merges a red node with two black children.
			h.color = !h.color;
			h.left.color = !h.left.color;
			h.right.color = !h.right.color;
		}

		/// <summary>
		/// Rotate left about a node.
		/// </summary>
		/// <param name="h"></param>
		private static void rotateLeft(ref Node h)
		{
			Node x = h.right;
			h.right = x.left;
			x.left = h;
			// x.left is h here, so the new top takes h's old colour and h turns red, and the black
			// count on every path stays the same.
			x.color = x.left.color;
			x.left.color = RED;
			h = x;
		}

		/// <summary>
		/// Rotate right about a node.
		/// </summary>
		/// <param name="h"></param>
		private static void rotateRight(ref Node h)
		{
			Node x = h.left;
			h.left = x.right;
			x.right = h;
			// x.right is h here, so the new top inherits h's colour and h becomes red.
			x.color = x.right.color;
			x.right.color = RED;
			h = x;
		}

		// Assuming that h is red and both h.left and h.left.left
		// are black, make h.left or one of its children red.
		private static Node moveRedLeft(Node h)
		{
			// The flip merges h with its children. If the right sibling's left child is red, the
			// two rotations move a key to the left side and the second flip splits it again.
			RedBlackLeftLeaningTree<Key, Value>.colorFlip(h);
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(h.right.left))
			{
				RedBlackLeftLeaningTree<Key, Value>.rotateRight(ref h.right);
				RedBlackLeftLeaningTree<Key, Value>.rotateLeft(ref h);
				RedBlackLeftLeaningTree<Key, Value>.colorFlip(h);
			}
			return h;
		}

		// Assuming that h is red and both h.right and h.right.left
		// are black, make h.right or one of its children red.
		private static Node moveRedRight(Node h)
		{
			// When the left child's left child is red, a right rotation moves a red link to the
			// right side and the second flip splits the merged node.
			RedBlackLeftLeaningTree<Key, Value>.colorFlip(h);
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(h.left.left))
			{
				RedBlackLeftLeaningTree<Key, Value>.rotateRight(ref h);
				RedBlackLeftLeaningTree<Key, Value>.colorFlip(h);
			}
			return h;
		}

		/// <summary>
		/// Fix up the red black tree.
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		private static Node fixUp(Node h)
		{
			// The order matters: a right-leaning red is fixed first, because the rotation can
			// create the two-reds-in-a-row case handled next, and a final flip splits any node
			// left with two red children.
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(h.right))
			{
				RedBlackLeftLeaningTree<Key, Value>.rotateLeft(ref h);
			}
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(h.left) && RedBlackLeftLeaningTree<Key, Value>.isRed(h.left.left))
			{
				RedBlackLeftLeaningTree<Key, Value>.rotateRight(ref h);
			}
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(h.left) && RedBlackLeftLeaningTree<Key, Value>.isRed(h.right))
			{
				RedBlackLeftLeaningTree<Key, Value>.colorFlip(h);
			}

			return h;
		}

		/// <summary>
		/// Tells us how many colors are red from the root.
		/// </summary>
		/// <returns></returns>
		public int SizeRed()
		{
			return RedBlackLeftLeaningTree<Key, Value>.sizeRed(this.root);
		}

		/// <summary>
		/// How many nodes are red from this one on?
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static int sizeRed(Node x)
		{
			// Adds one for each red node in the subtree, and a null link adds nothing.
			if (x == null)
			{
				return 0;
			}
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(x))
			{
				return 1 + RedBlackLeftLeaningTree<Key, Value>.sizeRed(x.left) + RedBlackLeftLeaningTree<Key, Value>.sizeRed(x.right);
			}
			return RedBlackLeftLeaningTree<Key, Value>.sizeRed(x.left) + RedBlackLeftLeaningTree<Key, Value>.sizeRed(x.right);
		}

		/// <summary>
		/// Returns true only when keys are in order, no red link leans right or stacks three deep,
		/// and every path has the same number of black nodes.
		/// </summary>
		public bool Check()
		{
			return this.isBST() && this.is234() && this.isBalanced();
		}

		// Does this binary tree satisfy symmetric order?
		// Note: this test also ensures that data structure is a binary tree since order is strict
		private bool isBST()
		{
			// With an empty tree, Min and Max give default(Key), but the null root returns true
			// before either is compared.
			return RedBlackLeftLeaningTree<Key, Value>.isBST(this.root, this.Min(), this.Max());
		}

		// Are the items in the binary tree in the old Min-Max range, inclusive?  If
		// the order in the binary tree is out of sequence, then it will return false
		private static bool isBST(Node x, Key min, Key max)
		{
			if (x == null)
			{
				return true;
			}
			// Keys equal to a bound pass, because only strictly smaller or larger keys fail.
			if (RedBlackLeftLeaningTree<Key, Value>.less(x.key, min) || RedBlackLeftLeaningTree<Key, Value>.less(max, x.key))
			{
				return false;
			}
			return RedBlackLeftLeaningTree<Key, Value>.isBST(x.left, min, x.key) && RedBlackLeftLeaningTree<Key, Value>.isBST(x.right, x.key, max);
		}

		private bool is234()
		{
			return RedBlackLeftLeaningTree<Key, Value>.is234(this.root);
		}

		// The current node does not satisfy 2-3-4 structure.
		private static bool is234(Node x)
		{
			if (x == null)
			{
				return true;
			}
			// A red right link or three reds in a row down the left side both break the
			// left-leaning shape.
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(x.right))
			{
				return false;
			}
			if (RedBlackLeftLeaningTree<Key, Value>.isRed(x) && RedBlackLeftLeaningTree<Key, Value>.isRed(x.left) && RedBlackLeftLeaningTree<Key, Value>.isRed(x.left.left))
			{
				return false;
			}
			return RedBlackLeftLeaningTree<Key, Value>.is234(x.left) && RedBlackLeftLeaningTree<Key, Value>.is234(x.right);
		}

		private bool isBalanced()
		{
			int black = 0;     // number of black links on path from root to min
			Node x = this.root;
			while (x != null)
			{
				// The black nodes on the leftmost path set the target that every other path must
				// reach.
				if (!RedBlackLeftLeaningTree<Key, Value>.isRed(x)) black++;
				x = x.left;
			}
			return RedBlackLeftLeaningTree<Key, Value>.isBalanced(this.root, black);
		}

		// Does every path from the root to a leaf have the
		// given number of black links?
		private static bool isBalanced(Node x, int black)
		{
			if (x == null)
			{
				// A path that ends must have met exactly the target number of black nodes. If one
				// more or one fewer was met, black is not zero and the check fails.
				return black == 0;
			}
			if (!RedBlackLeftLeaningTree<Key, Value>.isRed(x))
			{
				black--;
			}
			return RedBlackLeftLeaningTree<Key, Value>.isBalanced(x.left, black) && RedBlackLeftLeaningTree<Key, Value>.isBalanced(x.right, black);
		}

		/// <summary>
		/// Clear the contents of this list.
		/// </summary>
		public void Clear()
		{
			// Only the root is dropped, and all nodes go with it.
			this.root = null;
		}
	}
}
