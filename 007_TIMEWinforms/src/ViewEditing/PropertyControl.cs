/*
 * Base control that binds one reflected property of one object to an editor row. The label shows
 * the property name, and subclasses put their editor in the panel. After construction or
 * initialiseControls, update loads the current value, changed reports pending edits, and
 * applyChange writes them back through reflection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TIME.Core;
using System.Reflection;
using TIME.Management;
using TIME.Core.Metadata;

namespace TIME.Winforms.ViewEditing
{
    [ToolboxItem(false)]
    public partial class PropertyControl : UserControl
    {
        protected bool _changed;
        protected object actualObject;
        protected PropertyInfo propertyInfo;

        public PropertyControl()
        {
            InitializeComponent();
        }
    
        public PropertyControl(PropertyInfo p, object obj)
        {
            InitializeComponent();
            initialiseControls(p, obj);
        }

        #region properties

        public virtual bool changed
        {
            get
            {
                return _changed;
            }
        }

        #endregion // properties

        #region methods	

        public virtual void initialiseControls(PropertyInfo p, object obj)
        {
            propertyInfo = p;
            actualObject = obj;
            _changed = false;
            label.Text = p.Name;
            // Runs last because subclasses read propertyInfo and actualObject to load the value;
            // _changed is cleared first so a fresh load counts as unedited.
            this.update();
        }

        public virtual void update()
        {
        }

        public virtual void applyChange()
        {
        }

        public static PropertyControl propertyControlFor(PropertyInfo p, object obj)
        {
            Finder f = new Finder(typeof(PropertyControl), Assembly.GetAssembly(typeof(PropertyControl)));            
            // Control types are looked up by the property's type, and finding none raises an
            // exception that names that type.
            Type[] types = f.typesWorkingWith(p.PropertyType);
            Type ct = null;
            if (types.Length == 0)
            {
                throw new Exception("No property control for type '" + p.PropertyType.Name + "'");
            }
            if (types.Length == 1)
            {
                ct = types[0];
            }            
            ConstructorInfo cons = ct.GetConstructor(new Type[]{p.GetType(), typeof(object)});
            return (PropertyControl)cons.Invoke(new object[]{p,obj});
        }
        #endregion // methods
    
    }
}
