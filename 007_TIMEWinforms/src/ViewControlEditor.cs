/*
 * The chart editor behind a ViewControl's "New Properties" item. Its pages are the IVCEditor
 * controls (axis, backgrounds, labels, legend ...), found by type like GraphControlEditor finds its
 * IGCEditor pages, and listed on the left by icon and title; the chosen page edits the control in
 * place. The themes (IChartThemer) are offered above the pages and applied with Apply. Edits apply
 * at once; Close only closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TIME.Management;
using TIME.Winforms.ViewEditing;

namespace TIME.Winforms
{
    public class ViewControlEditor : Form
    {
        private readonly ViewControl viewControl;
        private ListBox listBoxPages;
        private Panel panelPage;
        private ComboBox comboThemes;
        private Button buttonApplyTheme;
        private Panel panelThemes;
        private Button buttonClose;

        public ViewControlEditor(ViewControl vc)
        {
            viewControl = vc;
            InitializeComponent();
            List<IVCEditor> pages = new List<IVCEditor>();
            foreach (Type t in Finder.typesInherting(typeof(IVCEditor)))
                if (typeof(Control).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    pages.Add((IVCEditor)Activator.CreateInstance(t));
            pages.Sort(delegate(IVCEditor a, IVCEditor b) { return string.Compare(a.Title, b.Title, StringComparison.CurrentCulture); });
            foreach (IVCEditor page in pages)
                listBoxPages.Items.Add(page);
            foreach (Type t in Finder.typesInherting(typeof(IChartThemer)))
                if (t.GetConstructor(Type.EmptyTypes) != null)
                    comboThemes.Items.Add(Activator.CreateInstance(t));
            if (comboThemes.Items.Count > 0)
                comboThemes.SelectedIndex = 0;
            else
                panelThemes.Visible = false;
            if (listBoxPages.Items.Count > 0)
                listBoxPages.SelectedIndex = 0;
        }

        /// <summary>The page shown.</summary>
        public IVCEditor CurrentPage
        {
            get { return listBoxPages.SelectedItem as IVCEditor; }
        }

        private void listBoxPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            IVCEditor page = CurrentPage;
            if (page == null)
                return;
            panelPage.Controls.Clear();
            page.ViewControl = viewControl;
            Control c = (Control)page;
            c.Dock = DockStyle.Fill;
            panelPage.Controls.Add(c);
        }

        private void listBoxPages_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= listBoxPages.Items.Count)
                return;
            IVCEditor page = (IVCEditor)listBoxPages.Items[e.Index];
            int x = e.Bounds.X + 2;
            if (page.Icon != null)
            {
                e.Graphics.DrawImage(page.Icon, x, e.Bounds.Y + (e.Bounds.Height - page.Icon.Height) / 2);
                x += page.Icon.Width + 3;
            }
            using (Brush b = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(page.Title, e.Font, b, x, e.Bounds.Y + 4);
        }

        private void comboThemes_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = ((IChartThemer)e.ListItem).Name;
        }

        private void buttonApplyTheme_Click(object sender, EventArgs e)
        {
            IChartThemer theme = comboThemes.SelectedItem as IChartThemer;
            if (theme == null)
                return;
            theme.ApplyTheme(viewControl);
            // The page shows the control's state again, now themed.
            listBoxPages_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.listBoxPages = new ListBox();
            this.panelPage = new Panel();
            this.panelThemes = new Panel();
            this.comboThemes = new ComboBox();
            this.buttonApplyTheme = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            // 
            // listBoxPages
            // 
            this.listBoxPages.Dock = DockStyle.Left;
            this.listBoxPages.DrawMode = DrawMode.OwnerDrawFixed;
            this.listBoxPages.ItemHeight = 24;
            this.listBoxPages.Name = "listBoxPages";
            this.listBoxPages.Width = 120;
            this.listBoxPages.TabIndex = 0;
            this.listBoxPages.DrawItem += new DrawItemEventHandler(this.listBoxPages_DrawItem);
            this.listBoxPages.SelectedIndexChanged += new EventHandler(this.listBoxPages_SelectedIndexChanged);
            // 
            // panelPage
            // 
            this.panelPage.Dock = DockStyle.Fill;
            this.panelPage.Name = "panelPage";
            this.panelPage.TabIndex = 1;
            // 
            // comboThemes, buttonApplyTheme
            // 
            this.comboThemes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboThemes.FormattingEnabled = true;
            this.comboThemes.Format += new ListControlConvertEventHandler(this.comboThemes_Format);
            this.comboThemes.SetBounds(4, 4, 160, 21);
            this.comboThemes.Name = "comboThemes";
            this.buttonApplyTheme.SetBounds(170, 3, 80, 23);
            this.buttonApplyTheme.Name = "buttonApplyTheme";
            this.buttonApplyTheme.Text = "Apply theme";
            this.buttonApplyTheme.Click += new EventHandler(this.buttonApplyTheme_Click);
            this.panelThemes.Dock = DockStyle.Top;
            this.panelThemes.Height = 30;
            this.panelThemes.Name = "panelThemes";
            this.panelThemes.Controls.Add(this.comboThemes);
            this.panelThemes.Controls.Add(this.buttonApplyTheme);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = DialogResult.OK;
            this.buttonClose.Dock = DockStyle.Bottom;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Close";
            // 
            // ViewControlEditor
            // 
            this.AcceptButton = this.buttonClose;
            this.ClientSize = new Size(500, 320);
            this.Controls.Add(this.panelPage);
            this.Controls.Add(this.listBoxPages);
            this.Controls.Add(this.panelThemes);
            this.Controls.Add(this.buttonClose);
            this.Name = "ViewControlEditor";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Chart Properties";
            this.ResumeLayout(false);
        }
    }
}
