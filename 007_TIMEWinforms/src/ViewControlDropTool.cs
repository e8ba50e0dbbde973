/*
 * Adds drag-and-drop and optional menu-driven loading of data to a view control. hookup turns on
 * AllowDrop and wires dragEnter and dragDrop, and detach removes the same handlers. Both handlers
 * walk allowedTypes: dragEnter decides whether the drop is accepted, and dragDrop raises
 * SuccessfulDrop with a DataDropEventArgs. When nobody subscribes, dragDrop falls back to
 * DefaultDropEvent, which clears the control unless Ctrl is held and adds one layer per Data.
 * Progress from the shared DragDropManager is re-raised through UpdateProgress, and that
 * subscription is dropped in Dispose.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using TIME.Core;
using TIME.DataTypes;
using TIME.Visualisation;
using TIME.Winforms.Utils;
using TIME.Winforms.Properties;

namespace TIME.Winforms
{
  [ToolboxItem( true )]
  [ToolboxBitmap( typeof( ViewControlDropTool ), "Resources.ViewControlDropTool.bmp" )]
  public class ViewControlDropTool : ViewControlTool
  {
    public delegate void DropHandler( object sender, DataDropEventArgs ddea );

    #region Variables
    /// <summary>
    /// Types accepted by drops and by Load. It starts with Data only, and the types setter replaces
    /// it wholesale.
    /// </summary>
    public List<Type> allowedTypes;
    /// <summary>
    /// Effect reported in dragEnter when any allowed type is present.
    /// </summary>
    public DragDropEffects dragDropEffect;
    private bool _allowMultipleLoad;
    private bool _showLoadInMenu;
    protected DragDropManager dragDropManager;

    /// <summary>
    /// These handler instances are kept so detach can unsubscribe exactly what hookup attached.
    /// </summary>
    protected DragEventHandler dragDropEvent;
    protected DragEventHandler dragEnterEvent;

    /// <summary>
    /// Backing delegate for SuccessfulDrop. While it is null, drops and loads go to
    /// DefaultDropEvent.
    /// </summary>
    private DropHandler DropEvent;

    private TIME.Core.ProgressDelegate _UpdateProgress;
    #endregion

    #region Constructors

    /// <summary>
    /// The subscription to the shared manager's progress holds a reference to this tool until
    /// Dispose removes it.
    /// </summary>
    public ViewControlDropTool()
    {
      menuName = "Allow Drop";
      activeButton = MouseButtons.None;
      dragDropManager = DragDropManager.instance;
      dragDropManager.UpdateProgress += dragDropManager_UpdateProgress;
      allowedTypes = new List<Type>();
      allowedTypes.Add( typeof( Data ) );
      dragDropEffect = DragDropEffects.Copy;
    }

    #endregion

    #region Methods

    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        if ( dragDropManager != null )
          dragDropManager.UpdateProgress -= dragDropManager_UpdateProgress;
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Control_Interaction

    protected override void hookup()
    {
      // WinForms raises DragEnter and DragDrop on the control only while AllowDrop is true.
      control.AllowDrop = true;
      control.DragDrop += dragDropEvent = new DragEventHandler( dragDrop );
      control.DragEnter += dragEnterEvent = new DragEventHandler( dragEnter );
    }

    /// <summary>
    /// Prefers the ContextMenuStrip and otherwise adds the item to the older ContextMenu.
    /// </summary>
    public override void setCustomMenuItems()
    {
      if ( ShowLoadInMenu )
      {
        if ( control.ContextMenuStrip != null )
          control.ContextMenuStrip.Items.Add( new ToolStripMenuItem( "Load", Resources.None, LoadMenuClicked ) );
        else
          control.ContextMenu.MenuItems.Add( "Load", LoadMenuClicked );
      }
    }

    [Browsable( false )]
    public override MouseButtons activeButton
    {
      get { return base.activeButton; }
      set { base.activeButton = value; }
    }

    [Browsable( true )]
    [DefaultValue( false )]
    public bool ShowLoadInMenu
    {
      get { return _showLoadInMenu; }
      set
      {
        // Asks the control to rebuild its context menu so the change shows at once. This is
        // skipped while no control is attached.
        _showLoadInMenu = value;
        if ( control != null )
          control.ConfigureContextMenu();
      }
    }

    [Browsable( true )]
    [DefaultValue( false )]
    public bool AllowMultipleLoad
    {
      get { return _allowMultipleLoad; }
      set { _allowMultipleLoad = value; }
    }

    /// <summary>
    /// The getter cuts each assembly-qualified name to its first two comma parts. For example,
    /// "Ns.Type, Asm, Version=…, Culture=…, PublicKeyToken=…" becomes "Ns.Type, Asm", and the
    /// second part keeps its leading space.
    /// </summary>
    [Description( "It should be noted that a successfulldrop event will fire for each string in this list." )]
    public string[] types
    {
      get
      {
        string[] t = new string[allowedTypes.Count];

        for ( int i = 0; i < allowedTypes.Count; i++ )
        {
          Type type = allowedTypes[i];
          string[] tmp = type.AssemblyQualifiedName.Split( new char[] { ',' } );
          t[i] = tmp[0] + "," + tmp[1];
        }

        return t;
      }
      set
      {
        string[] types = value;
        // The list is cleared first, so assigning replaces every type, and any name that cannot be
        // resolved is simply left out.
        allowedTypes.Clear();
        for ( int i = 0; i < types.Length; i++ )
        {
          string tempString = types[i];
          try
          {
            // The full name is tried first. On failure the name is retried with only the text
            // before the first comma, which Type.GetType resolves only from the calling assembly
            // or the core library.
            Type newType = Type.GetType( tempString, true );
            allowedTypes.Add( newType );
          }
          catch
          {
            try
            {
              tempString = tempString.Split( new char[] { ',' } )[0];
              Type newType = Type.GetType( tempString, true );
              allowedTypes.Add( newType );
            }
            catch
            {
              // Empty entries are skipped silently, while any other unresolved name shows a
              // message box.
              if ( tempString != "" )
                MessageBox.Show( "The Type \"" + tempString + "\" does not exist.\nIt will not be added to the list", "Invalid Type" );
            }
          }
        }
      }
    }
    #endregion

    #region EventDeclairations

    /// <summary>
    /// Both accessors use a compare-and-swap loop. The combined delegate is stored only if the
    /// field still holds the value it was built from, so concurrent add and remove calls cannot
    /// overwrite each other.
    /// </summary>
    [Description( "This event is called once for each allowable data type. " +
    "ie once for all Data, or once for all Timeseries and once for raster. Depending on how the types list is setup." )]
    public event DropHandler SuccessfulDrop
    {
      add
      {
        DropHandler oldHandler;
        DropHandler exchangedHandler = DropEvent;
        do
        {
          oldHandler = exchangedHandler;
          DropHandler newHandler = (DropHandler)Delegate.Combine( oldHandler, value );
          exchangedHandler = System.Threading.Interlocked.CompareExchange<DropHandler>( ref DropEvent, newHandler, oldHandler );
        } while ( exchangedHandler != oldHandler );
      }
      remove
      {
        DropHandler oldHandler;
        DropHandler exchangedHandler = DropEvent;
        do
        {
          oldHandler = exchangedHandler;
          DropHandler newHandler = (DropHandler)Delegate.Remove( oldHandler, value );
          exchangedHandler = System.Threading.Interlocked.CompareExchange<DropHandler>( ref DropEvent, newHandler, oldHandler );
        } while ( exchangedHandler != oldHandler );
      }
    }
    #endregion

    #region EventFunctions

    /// <summary>
    /// A load raises one event for everything loaded, whereas a drop raises one per matching type.
    /// Without subscribers the loaded array goes to DefaultDropEvent with null drag arguments, so
    /// the control is always cleared.
    /// </summary>
    protected void LoadMenuClicked( object sender, EventArgs e )
    {
      Hashtable dataInfo;

      Data[] all = InteractiveIO.Load( allowedTypes, out dataInfo, _allowMultipleLoad );

      // When nothing is loaded, no event is raised and the control is left untouched.
      if ( dataInfo.Count == 0 )
        return;

      FileInfo[] all_Files = new FileInfo[dataInfo.Count];
      int fileNumber = 0;
      // The Hashtable values are the FileInfo objects, collected here in enumeration order.
      foreach ( FileInfo fi in dataInfo.Values )
      {
        all_Files[fileNumber] = fi;
        ++fileNumber;
      }

      if ( DropEvent != null )
        DropEvent( this, new DataDropEventArgs( dataInfo, null, all_Files ) );
      else
        DefaultDropEvent( all, null );
    }

    /// <summary>
    /// The body runs once per allowed type present in the drop, so several matching types give
    /// several events. With the default handler, each of those calls clears the control unless Ctrl
    /// is held.
    /// </summary>
    protected virtual void dragDrop( object sender, DragEventArgs e )
    {
      foreach ( Type t in allowedTypes )
      {
        // Types the manager handles are found through it. Any other type is read straight from the
        // data object.
        if ( DragDropManager.instance.CanHandleType( t ) )
        {
          //Is the current type in the DragEvent
          if ( DragDropManager.instance.containsType( e, t ) )
          {
            Hashtable dataInfo = DragDropManager.instance.allInfoOfType( e, t );
            FileInfo[] all_Files = DragDropManager.instance.allFiles( e );

            if ( DropEvent != null )
              DropEvent( this, new DataDropEventArgs( dataInfo, e, all_Files ) );
            else
              DefaultDropEvent( (TIME.Core.Data[])new ArrayList( dataInfo.Keys ).ToArray( typeof( TIME.Core.Data ) ), e );
          }
        }
        else
          if ( e.Data.GetDataPresent( t ) )
          {
            Object dataBeingPassed = e.Data.GetData( t );

            if ( dataBeingPassed != null )
            {
              if ( DropEvent != null )
                DropEvent( this, new DataDropEventArgs( dataBeingPassed, e ) );
              else if ( dataBeingPassed is TIME.Core.Data[] )
                DefaultDropEvent( (TIME.Core.Data[])dataBeingPassed, e );
            }
          }
      }
    }

    /// <summary>
    /// The effect starts at None, so the drop is refused unless some allowed type matches. The
    /// checks mirror those in dragDrop.
    /// </summary>
    protected virtual void dragEnter( object sender, DragEventArgs e )
    {
      e.Effect = DragDropEffects.None;
      foreach ( Type t in allowedTypes )
      {
        if ( dragDropManager.CanHandleType( t ) )
        {
          if ( dragDropManager.containsType( e, t ) )
            e.Effect = dragDropEffect;
        }
        else if ( e.Data.GetDataPresent( t ) )
          e.Effect = dragDropEffect;
      }
    }

    /// <summary>
    /// Creates the appropriate layers for each Data and clears the ViewControl
    /// if the Ctrl key isn't pressed.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="e"></param>
    public virtual void DefaultDropEvent( Data[] data, DragEventArgs e )
    {
      // Bit value 8 of KeyState is the Ctrl key, so holding Ctrl adds layers to the existing ones.
      // Menu loads pass null, and null always clears.
      if ( e == null || ( e.KeyState & 8 ) != 8 )
        control.Clear();

      createLayers( data );
    }

    public virtual void createLayers( Data[] data )
    {
      // Adds one layer per item, in array order.
      foreach ( Data d in data )
        control.AddLayer( Canvas.LayerFor( d ) );
    }

    /// <summary>
    /// The one-argument overload reports this tool as the sender.
    /// </summary>
    protected void OnUpdateProgress( double percentComplete )
    {
      OnUpdateProgress( this, percentComplete );
    }

    protected void OnUpdateProgress( object sender, double percentComplete )
    {
      if ( _UpdateProgress != null )
        _UpdateProgress( sender, new ProgressEventArgs( percentComplete ) );
    }

    public event ProgressDelegate UpdateProgress
    {
      add
      {
        ProgressDelegate oldHandler;
        ProgressDelegate exchangedHandler = this._UpdateProgress;
        do
        {
          oldHandler = exchangedHandler;
          ProgressDelegate newHandler = (ProgressDelegate)Delegate.Combine( oldHandler, value );
          exchangedHandler = System.Threading.Interlocked.CompareExchange<ProgressDelegate>( ref this._UpdateProgress, newHandler, oldHandler );
        } while ( exchangedHandler != oldHandler );
      }
      remove
      {
        ProgressDelegate oldHandler;
        ProgressDelegate exchangedHandler = this._UpdateProgress;
        do
        {
          oldHandler = exchangedHandler;
          ProgressDelegate newHandler = (ProgressDelegate)Delegate.Remove( oldHandler, value );
          exchangedHandler = System.Threading.Interlocked.CompareExchange<ProgressDelegate>( ref this._UpdateProgress, newHandler, oldHandler );
        } while ( exchangedHandler != oldHandler );
      }
    }

    /// <summary>
    /// Re-raises the manager's progress with this tool as sender instead of the manager.
    /// </summary>
    private void dragDropManager_UpdateProgress( object sender, ProgressEventArgs args )
    {
      OnUpdateProgress( args.percentageComplete );
    }

    public override void detach()
    {
      // Reverses hookup using the stored handler instances.
      control.AllowDrop = false;
      control.DragDrop -= dragDropEvent;
      control.DragEnter -= dragEnterEvent;
    }
    #endregion
  }

  /// <summary>
  /// Describes one drop or load. Which fields are set depends on the constructor, so dataFileInfo
  /// and fileInfo may be null.
  /// </summary>
  public class DataDropEventArgs : EventArgs
  {
    #region Variables
    private readonly DragEventArgs _e;
    protected Hashtable _dataFileInfo;
    protected FileInfo[] _fi;
    protected object _objectDropped;
    #endregion

    #region Constructors

    public DataDropEventArgs( object obj, DragEventArgs e, FileInfo[] fi )
    {
      this._objectDropped = obj;
      this._e = e;
      this._fi = fi;
    }

    /// <summary>
    /// Leaves both fileInfo and dataFileInfo null.
    /// </summary>
    public DataDropEventArgs( object obj, DragEventArgs e )
    {
      this._objectDropped = obj;
      this._e = e;
    }

    /// <summary>
    /// If any key is itself a Data array, a copy of the first one met becomes the payload and the
    /// remaining keys are ignored. Hashtable order is unspecified, so "first" is arbitrary when
    /// there are several. Otherwise all keys together form the payload.
    /// </summary>
    public DataDropEventArgs( Hashtable dataFileInfo, DragEventArgs e, FileInfo[] allFileInfo )
    {
      bool significantData = false;
      foreach ( Object key in dataFileInfo.Keys )
        if ( key.GetType() == typeof( Data[] ) )
        {
          _objectDropped = new ArrayList( (Data[])key ).ToArray( typeof( Data ) );
          significantData = true;
          break;
        }

      if ( !significantData )
        _objectDropped = new ArrayList( dataFileInfo.Keys ).ToArray( typeof( Data ) );

      _e = e;
      _dataFileInfo = dataFileInfo;
      _fi = allFileInfo;
    }
    #endregion

    #region Properties
    public DragEventArgs dragEventArgs
    {
      get { return _e; }
    }

    public object objectDropped
    {
      get { return _objectDropped; }
    }

    public Hashtable dataFileInfo
    {
      get { return _dataFileInfo; }
    }

    /// <summary>
    /// Returns null when the payload is not a Data array, for example an object passed to the
    /// two-argument constructor.
    /// </summary>
    public Data[] allData
    {
      get
      {
        if ( _objectDropped is Data[] )
          return (Data[])_objectDropped;
        else
          return null;
      }
    }

    public FileInfo[] fileInfo
    {
      get { return _fi; }
    }
    #endregion

  }
}
