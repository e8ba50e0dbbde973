/*
 * Declares write-only alpha, red, green and blue setters, plus one call that adjusts all four
 * channels by proportions.
 */
namespace TIME.Visualisation.Colors
{
	/// <summary>
	/// Summary description for IColorModifier.
	/// </summary>
	public interface ColorModifier
    {
      int alpha {set;}
      int red {set;}
      int green {set;}
      int blue {set;}

      void adjust(double alphaProportion, double redProportion, double greenProportion, double blueProportion );
    }

}
