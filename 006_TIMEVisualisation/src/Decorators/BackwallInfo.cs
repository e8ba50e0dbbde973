using System.ComponentModel;

namespace TIME.Visualisation.Decorators
{
   [TypeConverter(typeof(ExpandableObjectConverter))]
   public class BackwallInfo : RegionFiller
   {
      #region DataMembers
      /// <summary>
      /// Relevent data information for the interior of a the plot are for Axis objects.
      /// </summary>
      protected bool _backWallFilled;
      #endregion

      #region Construction
      public BackwallInfo() : base(null)
      {
         Init();
      }
      #endregion

      #region Properties
      [Description("Should the backwall be filled with color")]
      public bool Fill
      {
         get { return _backWallFilled; }
         set { _backWallFilled = value; notify(); }
      }
      #endregion
   }
}
