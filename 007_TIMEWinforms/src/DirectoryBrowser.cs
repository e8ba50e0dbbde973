using System;
using System.IO;
using System.Windows.Forms;

namespace TIME.Winforms
{
    /// <summary>
    /// A tree of the folders on one drive. The top nodes are the folders at the drive's root, so a
    /// node's FullPath appended to the drive name is the folder's path. Folders are read when
    /// their node is first expanded.
    /// </summary>
    public class DirectoryBrowser : UserControl
    {
        private TreeView tree;

        /// <summary>
        /// Raised when a folder is selected in the tree
        /// </summary>
        public event TreeViewEventHandler afterSelect;

        public DirectoryBrowser()
        {
            tree = new TreeView();
            tree.Dock = DockStyle.Fill;
            tree.PathSeparator = Path.DirectorySeparatorChar.ToString();
            tree.BeforeExpand += new TreeViewCancelEventHandler(tree_BeforeExpand);
            tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
            Controls.Add(tree);
        }

        /// <summary>
        /// Shows the folders of the given drive (e.g. "C:\" or "/")
        /// </summary>
        public void ShowDrive(string drive)
        {
            tree.Nodes.Clear();
            addFolders(tree.Nodes, drive);
        }

        private void addFolders(TreeNodeCollection nodes, string path)
        {
            string[] dirs;
            try
            {
                dirs = Directory.GetDirectories(path);
            }
            catch (Exception)
            {
                return; // unreadable folders show no children
            }
            Array.Sort(dirs);
            foreach (string d in dirs)
            {
                TreeNode n = nodes.Add(Path.GetFileName(d));
                n.Tag = d;
                n.Nodes.Add(""); // placeholder until expanded
            }
        }

        private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                e.Node.Nodes.Clear();
                addFolders(e.Node.Nodes, (string)e.Node.Tag);
            }
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (afterSelect != null)
                afterSelect(this, e);
        }
    }
}
