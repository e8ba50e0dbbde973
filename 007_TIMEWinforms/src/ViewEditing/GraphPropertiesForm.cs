/*
 * Dialog that shows one PropertyPage tab per layer of a view. Setting either target or View
 * rebuilds all tabs through Initialise, and while target is set, View is ignored. The Done button
 * only closes the form.
 */
using System;
using System.Windows.Forms;
using TIME.Visualisation;

namespace TIME.Winforms.ViewEditing
{
    public partial class GraphPropertiesForm : Form
    {
        protected ViewControl _target;
        protected TIME.Visualisation.View _view;

        public GraphPropertiesForm()
        {
            InitializeComponent();
        }

        #region properties

        public ViewControl target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
                Initialise();
            }
        }

        
        public TIME.Visualisation.View View
        {
            get
            {
                return _view;
            }
            set
            {
                _view = value;
                Initialise();
            }
        }

        #endregion // properties

        #region methods	

        public void Initialise()
        {
            for (int i = propertyPages.TabPages.Count - 1; i >= 0; i--)
                propertyPages.TabPages[i].Dispose();
            propertyPages.TabPages.Clear();
            if (_target != null)
            {
                // Walks the chain from the outermost view inward, giving one tab per decorator and
                // stopping at the first non-decorator, which gets no tab. For example, A wrapping
                // B wrapping a plain view gives tabs A and B.
                for (TIME.Visualisation.View p = _target.View; p is ViewDecorator; p = ((ViewDecorator)p).View)
                {
                    PropertyPage pp = new PropertyPage(p);                    
                    propertyPages.TabPages.Add(pp);
                }
                Canvas c = _target.Canvas;
                for (int i = 0; i < c.count; i++)
                {
                    // Canvas items follow the decorator tabs, in index order.
                    propertyPages.TabPages.Add(new PropertyPage(c.item(i)));
                }
            }
            else if (_view != null)
            {
                 // Only this one decorator gets a tab, and its wrapped views are not walked; a
                 // view that is neither a decorator nor a Canvas gives no tabs.
                 if (_view is ViewDecorator)
                {                    
                    PropertyPage pp = new PropertyPage(_view);                    
                    propertyPages.TabPages.Add(pp);
                 }
                else if (_view is Canvas)
                {
                    Canvas c = (Canvas) _view;
                    for (int i = 0; i < c.count; i++)
                    {
                        propertyPages.TabPages.Add(new PropertyPage(c.item(i)));
                    }
                }                
            }
        }
        #endregion // methods

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }


    }
}
