/*
 * Lets the user reorder the nodes of a tree view by dragging them within the same control.
 * Dragging an item starts a drag that carries the node itself. Hovering draws a green line where
 * the node would land, and dropping calls moveNode, which moves the node and raises MovingNode.
 * When DragOnlySibilings is set, both the hint and the move are limited to targets that share the
 * dragged node's parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
namespace TIME.Winforms
{
  public class TreeViewInDrag : TreeView
  {
    public bool _dragOnlySibilings = false;
    public bool DragOnlySibilings
    {
      get { return _dragOnlySibilings; }
      set { _dragOnlySibilings = value; }
    }
    public TreeViewInDrag()
    {
      init();
      AllowDrop = true; 
    }
    public event NodeMove MovingNode;


    /// <summary>
    /// Endpoints of the last hint line drawn in DragOver, kept so the next hover can paint over
    /// that line before drawing a new one; both start at (0,0).
    /// </summary>
    Point lastLeft;
    Point lastRight;
    protected void init()
    {
      DragOver += new DragEventHandler(legendView_DragOver);
      DragEnter += new DragEventHandler(legendView_DragEnter);
      ItemDrag += new ItemDragEventHandler(legendView_ItemDrag);
      DragDrop += new DragEventHandler(legendView_DragDrop);
    }
    //LEGEND VIEW IN DRAGG
    private void legendView_DragDrop(object sender, DragEventArgs e)
    {
      TreeNode node;
      double shortestPath = double.MaxValue;
      if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
      {
        Point p = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
        TreeNode dstNode = ((TreeView)sender).GetNodeAt(p);
        node = (TreeNode)e.Data.GetData(typeof(TreeNode));
        if (dstNode == null)
        {
          //The user may have released the drag if further away from the nodes, calculate shortest path
          foreach (TreeNode n in ((TreeView)sender).Nodes)
          {
            // With no node under the drop point, the top-level node whose bottom edge is
            // vertically nearest is chosen. For bottoms at 16 and 32 and a drop at y=50, the
            // distances are 34 and 18, so the second node wins; child nodes are never considered
            // here.
            if (Math.Abs(n.Bounds.Bottom - p.Y) < shortestPath)
            {
              shortestPath = Math.Abs(n.Bounds.Bottom - p.Y);
              dstNode = n;
            }
          }
        }
        if (dstNode != null)
        {
          moveNode(node, dstNode,p);
        }
      }
    }
    public void moveNode(TreeNode aNode, TreeNode destinationNode,Point currentPt)
    {
      int originalIndex = aNode.Index;
      int newIndex = aNode.Index;
      TreeNode newParenNode = null;
      TreeNode oldParent = null;
      // When only sibling moves are allowed, a target under another parent is ignored and no event
      // is raised.
      if (DragOnlySibilings && !isSibiling(aNode, destinationNode))
      {
        return;
      }
      //nothing to do here
      if (aNode == destinationNode)
      {
        return;
      }
      if (aNode != destinationNode)
      {
        //keep the parent node for legend refresh
        oldParent = aNode.Parent;
        newParenNode = destinationNode.Parent;
        // A target with no previous sibling is the first child of its parent, or the first root.
        // Only there can the node go before the target, chosen by whether the point lies in the
        // target's upper half, matching the hint drawn in DragOver.
        if (destinationNode.PrevNode == null) //if is the group node
        {
          if (currentPt.Y < destinationNode.Bounds.Top + destinationNode.Bounds.Height/2)
          {
            aNode.Remove();
            if (newParenNode != null)
            {
              newParenNode.Nodes.Insert(destinationNode.Index, aNode);
            }
            else Nodes.Insert(destinationNode.Index, aNode);
          }
          else 
          {
            aNode.Remove();
            if (newParenNode != null)
            {
              newParenNode.Nodes.Insert(destinationNode.Index + 1, aNode);
            }
            else Nodes.Insert(destinationNode.Index + 1, aNode);
          }
        }
        else
        {
          // The target's index is read after aNode is removed. With siblings A, B, C and A dropped
          // on C, C shifts to index 1 and A is inserted at 2, giving B, C, A.
          aNode.Remove();
          if (newParenNode != null)
          {
            newParenNode.Nodes.Insert(destinationNode.Index + 1, aNode);
          }
          else Nodes.Insert(destinationNode.Index + 1, aNode);
        } 
        newIndex = aNode.Index;
      }
      if (this.MovingNode != null)
      {
        // Reports the node's Tag with its parent and index before and after the move; a null
        // parent means the top level.
        MovingNode(aNode.Tag, oldParent, originalIndex, newParenNode, newIndex);
      }
    } 
    /// <summary>
    /// Walks backward and then forward through aNode's siblings. Returns true if nodeToCompare is
    /// among them or is aNode itself, and false for nodes under another parent or for null.
    /// </summary>
    bool isSibiling(TreeNode aNode, TreeNode nodeToCompare)
    {
      TreeNode move1 = aNode;
      TreeNode move2 = aNode;
      while (move1 != null)
      {
        if (move1 == nodeToCompare)
          return true;
        move1 = move1.PrevNode;
      }
      while (move2 != null)
      {
        if (move2 == nodeToCompare)
          return true;
        move2 = move2.NextNode;
      }
      return false;
    }
    //only allow moving nodes that belong to this tree
    private void legendView_DragEnter(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
      {
        TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
        // Nodes dragged from another tree view are refused with no drop effect.
        if (node.TreeView == this)
        {
          e.Effect = DragDropEffects.Move;
        }
        else e.Effect = DragDropEffects.None;
      }
    }
    //assign node to be dragged, needed for the legendView_DragEnter to know the ite's type.
    private void legendView_ItemDrag(object sender, ItemDragEventArgs e)
    {
      DoDragDrop(e.Item, DragDropEffects.Move | DragDropEffects.Copy);
    }
    //show the hint for where the node will be dropped
    private void legendView_DragOver(object sender, DragEventArgs e)
    {
      TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
      Point p = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));

      TreeNode node = ((TreeView)sender).GetNodeAt(p);
      if (DragOnlySibilings && !isSibiling(draggedNode, node))
      {
        return;
      }
      if (node != null)
      {
        Point left, right;
        
        if (node.Index == 0)//the group node, can insert nodes at the 0 index
        {
          if (p.Y < node.Bounds.Top + node.Bounds.Height / 2)
          {
            left = new Point(node.Bounds.Left, node.Bounds.Top);
            right = new Point(node.Bounds.Right, node.Bounds.Top);
          }
          else
          {
            left = new Point(node.Bounds.Left, node.Bounds.Bottom);
            right = new Point(node.Bounds.Right, node.Bounds.Bottom);
          } 
        } else
        {
          left = new Point(node.Bounds.Left, node.Bounds.Bottom);
          right = new Point(node.Bounds.Right, node.Bounds.Bottom);
        }
        using (Graphics g = CreateGraphics())
        using (Pen erasePen = new Pen(Brushes.White, 1))
        using (Pen hintPen = new Pen(Brushes.SeaGreen, 1))
        {
          // The previous hint is overdrawn in white before the new one is drawn, so only one line
          // shows as the cursor moves.
          g.DrawLine(erasePen, lastLeft, lastRight);
          g.DrawLine(hintPen, left, right);
        }
        lastLeft = left;
        lastRight = right;
      }
    }     
  }
}
