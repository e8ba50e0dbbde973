/*
 * Keeps a tool strip in step with the tools of a ViewControl. Each tool that asks to be shown gets
 * a button whose Tag holds the tool. The strip rebuilds those buttons when the view changes, when
 * a tool is added or changes an attribute, or when a button is clicked, and it removes a single
 * button when the view reports that a tool was removed. Clicking a button toggles the tool's
 * enabled flag, and items without a tool in their Tag are left alone.
 */
namespace TIME.Winforms.ViewControlTools
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using TIME.Core;
    using TIME.Core.Metadata;

    [Author("Alex Example")]
    public class ViewControlToolStrip : ToolStrip
    {
        private ViewControl viewControl;
        private System.ComponentModel.IContainer components = null;

        public ViewControlToolStrip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The viewControl that the tool strip works with.
        /// </summary>
        public ViewControl ViewControl
        {
            get
            {
                return viewControl;
            }

            set
            {
                // Reassigning the same view returns early, so the handlers are not subscribed
                // twice.
                if (viewControl == value)
                {
                    return;
                }

                // Unsubscribing from the previous view stops it from adding or removing buttons on
                // this strip.
                if (viewControl != null)
                {
                    viewControl.ViewControlToolAdded -= viewControl_ToolAdded;
                    viewControl.ViewControlToolRemoved -= viewControl_ToolRemoved;
                }

                viewControl = value;

                if (viewControl != null)
                {
                    viewControl.ViewControlToolAdded += viewControl_ToolAdded;
                    viewControl.ViewControlToolRemoved += viewControl_ToolRemoved;
                }

                resetIcons();
            }
        }

        /// <summary>
        /// Sets all the tool strip icons to what viewControl expects.
        /// </summary>
        private void resetIcons()
        {
            //  remove everything in the toolstrip that is dependent on the viewControl.Tools, those items set it's Tag to a ViewControlTool.
            // can't modify the collection within a loop over the collection, so had to split into two steps
            var removedComponents = new List<ToolStripItem>();

            foreach (ToolStripItem i in Items)
            {
                if (i.Tag != null && i.Tag is ViewControlTool)
                {
                    removedComponents.Add(i);
                }
            }

            foreach (var item in removedComponents)
            {
                removeTool(item);
            }

            // if it's null, then we did the remove above to remove all the items. If it's not null, we use viewControl.Tools to add those tools.
            if (viewControl != null)
            {
                // Buttons are added in the order of viewControl.tools, and tools with showInMenu
                // false are skipped inside addTool.
                foreach (ViewControlTool tool in viewControl.tools)
                {
                    addTool(tool);
                }
            }
        }

        /// <summary>
        /// Removes the tool from the toolstrip
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="ecea">The <see cref="ToolEventArgs" /> instance containing the event data.</param>
        private void viewControl_ToolRemoved(object sender, ToolEventArgs ecea)
        {
            ToolStripItem thisItem = null;
            foreach (ToolStripItem x in Items)
            {
                // Matches by reference, and if several items carry the same tool, the last one
                // found is removed.
                if (x.Tag == ecea.ViewControlTool)
                {
                    thisItem = x;
                }
            }

            if (thisItem != null)
            {
                removeTool(thisItem);
            }
        }

        private void viewControl_ToolAdded(object sender, ToolEventArgs ecea)
        {
            addTool(ecea.ViewControlTool);
        }

        /// <summary>
        /// Add the tool to the toolstrip
        /// </summary>
        /// <param name="tool">The tool.</param>
        private void addTool(ViewControlTool tool)
        {
            // A tool hidden from the menu gets no button and no AttributeChanged subscription.
            if (tool.showInMenu)
            {
                // Items.Add with text and an image creates a ToolStripButton, which the cast below
                // depends on.
                ToolStripItem i = Items.Add(tool.menuName, tool.Image);
                i.DisplayStyle = ToolStripItemDisplayStyle.Image;
                // Any attribute change on the tool rebuilds the whole set of buttons.
                tool.AttributeChanged += tool_AttributeChanged;
                i.Click += viewControlTool_Click;
                // resetIcons, removeTool and the click handler all use the Tag to find the tool
                // behind the button.
                i.Tag = tool;
                if (tool.menu.Checked)
                {
                    var button = (ToolStripButton)i;
                    button.CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Removes the tool from the toolstrip.
        /// </summary>
        /// <param name="item">The item.</param>
        private void removeTool(ToolStripItem item)
        {
            // Only items whose Tag is a ViewControlTool reach here. Both handlers are removed so
            // that a dropped tool no longer triggers rebuilds or clicks.
            var tool = (ViewControlTool)item.Tag;
            item.Click -= viewControlTool_Click;
            tool.AttributeChanged -= tool_AttributeChanged;
            Items.Remove(item);
        }

        private void tool_AttributeChanged(object sender, ToolEventArgs ecea)
        {
            resetIcons();
        }

        private void viewControlTool_Click(object sender, System.EventArgs e)
        {
            var x = (ToolStripItem)sender;
            var tool = (ViewControlTool)x.Tag;
            // After the toggle, the rebuild recreates every button, so the checked state is read
            // again from tool.menu.Checked.
            tool.enabled = !tool.enabled;
            resetIcons();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components is created in InitializeComponent and is disposed only on an explicit
                // Dispose.
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
