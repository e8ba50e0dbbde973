using System.Windows.Forms;

namespace TIME.Winforms
{
    /// <summary>
    /// Raised when a tree node carrying movedData is dragged from index oldIndex under oldParent
    /// to index newIndex under newParent.
    /// </summary>
    public delegate void NodeMove(object movedData, TreeNode oldParent, int oldIndex, TreeNode newParent, int newIndex);
}
