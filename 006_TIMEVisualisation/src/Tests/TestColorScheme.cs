/*
 * NUnit tests for the colour scheme helpers. A continuous scheme running from black at 0 to red at
 * 100 is checked at both ends, at the midpoint and outside its range. The static hue, saturation
 * and value functions and HSV-to-RGB conversion are checked against six reference colours. The
 * arrays from huesData, satsData, valsData and colorData are matched by index, so they must keep
 * the same length and order.
 */
using TIME.Visualisation.Colors;
using TIME.Visualisation;
using System.Drawing;
using NUnit.Framework;
using TIME.Tools;
using TIME.Tests.TestHelpers;


namespace TIME.Visualisation.Tests
{
	public class TestColorScheme : TIMETestCase
	{
		ColorScheme continuousScheme;
		
		/// <summary>
		/// Builds a fresh scheme before every test so that no change made by one test carries into
		/// the next; values outside 0..100 give blue.
		/// </summary>
		[SetUp]
		protected override void SetUp()
		{
			continuousScheme = new ContinuousColorScheme( Color.Black, 0, Color.Red, 100 );
			continuousScheme.outOfRangeColor = Color.Blue;
		}

		[TearDown]
		protected override void TearDown()
		{
			continuousScheme = null;
		}

		
		/// <summary>
		/// Hue in degrees for each reference colour, index-matched to colorData; black and white
		/// are expected to report hue 0.
		/// </summary>
		public static double[] huesData()
		{
			return new double[] {0, 29.6, 135, 225, 0, 0};
		}

    public static double[] satsData()
		{
			return new double[] {0, 1.0, .50, .12, 1.0, 0.0};
		}

		public static double[] valsData()
		{
			return new double[] {0, 0.596, 0.8, 0.96, 1.0, 1.0};
		}

    public static Color[] colorData()
    {

      // Each entry pairs with the same index in the HSV tables, e.g. index 4, (255,0,0), pairs
      // with hue 0, saturation 1.0, value 1.0.
      Color[] collorDataReturn = new Color[6];
      collorDataReturn[0] = Color.FromArgb(0,0,0);
      collorDataReturn[1] = Color.FromArgb(152, 75, 0);
      collorDataReturn[2] = Color.FromArgb(102, 204, 128);
      collorDataReturn[3] = Color.FromArgb(215, 223, 245);
      collorDataReturn[4] = Color.FromArgb(0xFF, 0x00, 0x00);
      collorDataReturn[5] = Color.FromArgb(0xFF, 0xFF, 0xFF);

      return collorDataReturn;
    }
		
		[Test]
		public void testBoundaries()
		{
			Assert.AreEqual( Color.Black, continuousScheme.colorFor( 0.0, continuousScheme.Minimum, continuousScheme.Maximum ), "Min value returns min Color");
			Assert.AreEqual( Color.Red, continuousScheme.colorFor( 100, continuousScheme.Minimum, continuousScheme.Maximum ), "Max value returns max Color");
		}

    [Test]
    public void testHalfway()
    {
      Color c = continuousScheme.colorFor( 50, continuousScheme.Minimum, continuousScheme.Maximum );
      // Tolerances allow one 8-bit step: 360/255 degrees for hue and 1/255 for saturation and
      // value. Red has saturation and value 1, so halfway from black both are expected to be 0.5.
      Assert.AreEqual( ColorScheme.GetHue(Color.Red), ColorScheme.GetHue( c ), 360.0/255.0, "Halfway Hue == Red's Hue -- interpolating from black" );
      Assert.AreEqual( ColorScheme.GetSaturation(Color.Red)/2.0, ColorScheme.GetSaturation( c ), 1.0/255.0, "Halfway Sat == Red's Sat/2 -- interpolating from black" );
      Assert.AreEqual( ColorScheme.GetValue(Color.Red)/2.0, ColorScheme.GetValue( c ), 1.0/255.0, "Halfway B == Red's B/2 -- interpolating from black" );
    } 
		
    [Test]
    public void testHSVtoRGB()
    {
      double[] hues = huesData();
      double[] saturations = satsData();
      double[] values = valsData();
      Color[] colorTestData = colorData();
      // Each of the six colours is checked both ways: its measured HSV against the tables, then
      // the exact RGB rebuilt from the table values.
      for ( int i = colorTestData.Length - 1; i >= 0; i-- )
      {
        Assert.AreEqual( hues[i], ColorScheme.GetHue( colorTestData[i] ), 360.0/255.0, "Hue: " + i);
        Assert.AreEqual( saturations[i], ColorScheme.GetSaturation( colorTestData[i] ), 1.0/255.0, "Saturation: " + i);
		Assert.AreEqual( values[i], ColorScheme.GetValue( colorTestData[i] ), 1.0/255.0, "Value: " + i);
        Assert.AreEqual( colorTestData[i], ColorScheme.HSVtoRGB( hues[i], saturations[i], values[i] ), "HSVtoRGB conversion " + i);
      }
    }

    [Test]
    public void testHSVtoRGBandBack()
    {
      double[] hues = huesData();
      double[] saturations = satsData();
      double[] values = valsData();
      // Round-trips indices 3 down to 0 only, turning table HSV into a colour and reading HSV back
      // within one-step tolerances.
      for (int i = 3; i >= 0; i-- )
      {
        Color c = ColorScheme.HSVtoRGB(hues[i], saturations[i], values[i]);

        Assert.AreEqual(hues[i], ColorScheme.GetHue( c ), 360.0/255.0, "Hue of Color " + i + " is returned by HSVtoRGB");
        Assert.AreEqual(saturations[i], ColorScheme.GetSaturation( c ), 1.0/255.0, "Sat of Color " + i + " is returned by HSVtoRGB");
        Assert.AreEqual(values[i], ColorScheme.GetValue( c ), 1.0/255.0, "Brightness of Color " + i + " is returned by HSVtoRGB");
      }
    }

    [Test]
    public void testOutsideBoundaries()
    {
      // Both -1 and 150 fall outside 0..100 and must return the blue set in SetUp, not a clamped
      // end colour.
      Assert.AreEqual( Color.Blue, continuousScheme.colorFor(-1, continuousScheme.Minimum, continuousScheme.Maximum), "Below Min value gives out of range color" );
      Assert.AreEqual( Color.Blue, continuousScheme.colorFor(150, continuousScheme.Minimum, continuousScheme.Maximum), "Above Max value gives out of range color" );
    }
		
	}
}
