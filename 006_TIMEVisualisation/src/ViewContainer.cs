using System;
using System.ComponentModel;
using System.Drawing.Design;
using TIME.Core;

namespace TIME.Visualisation
{
	/// <summary>
	/// When dealing with a visualization in a GUI, it's useful to hold both the maintained Canvas
	/// and its Decorators together.  This class serves as a convenient container for this purpose.
	/// Controls include a ViewContainer class which is the Subject of all display that stems from the
	/// visualization.
	/// Programmers intimately aware of the helper Canvas and Decorator classes will recognize that this
	/// is a good candidate for Subject/Decorator inheritance.  Should the programmer decide that the calling
	/// of often-used methods (ie - Canvas's getDataExtent(), or Decorator's setDataExtent()) is inconvenient
	/// to use in this way, they should use the deriven class ViewControls.
	/// </summary>
  [Editor("TIME.Winforms.Designers.ViewContainerPropertyEditor, TIME.Winforms", typeof(UITypeEditor))]
  public class ViewContainer : Subject, Observer
  {
    protected View _view;

    [Browsable(false)]
    public View View
    {
      get
      {
        return _view;
      }

      set
      {
        if (_view != null )
        {
          _view.unsubscribe(this);
        }
        _view = value;
        if (_view != null )
        {
          _view.subscribe(this);
        }
        notify();
      }
    }

    public Canvas Canvas
    {
      get
      {
        View v = View;
        while ( v is ViewDecorator )
        {
          v = ((ViewDecorator) v).View;
        }
        if ( v is Canvas )
        {
          return (Canvas) v;
        }
        else
        {
          throw new Exception("No Canvas in the ViewControls view chain");
        }
      }
    }

    public Decorators.Axis Axis
    {
      get
      {
        View v = View;
        while ( v is ViewDecorator )
        {
          if ( v is Decorators.Axis )
          {
            return (Decorators.Axis) v;
          }
          else
          {
            v = ((ViewDecorator) v).View;
          }
        }
        throw new Exception("No Axis in the ViewControls view chain");
      }
    }

    public virtual void update( Subject s )
    {
      notify();
    }
  }
}
