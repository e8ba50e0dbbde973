using System;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Models
{
    /// <summary>
    /// Represents a simulated catchment/field etc
    /// </summary>
    [Serializable]
    public class CatchmentCharacteristics
    {
        public CatchmentCharacteristics()
        {
            _area = 1.0; //just a default
            name = "Unknown";
        }
        /// <summary>
        /// Duplicates the CatchmentCharacteristics are returns the copy
        /// </summary>
        /// <returns>an exact copy of the CatchmentCharacteristics</returns>
        public CatchmentCharacteristics clone()
        {
            CatchmentCharacteristics clone = new CatchmentCharacteristics();
            clone.copyFrom(this);
            clone.id = this.id;
            return clone;
        }

        private int _id;

        /// <summary>
        /// Sets and Gets the id number of this CatchmentCharacteristic
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private double _area;

        /// <summary>
        /// Gets or sets the area (u - square kilometres)
        /// </summary>
        [Parameter(true)]
        [CalculationUnits(CommonUnits.squareKilometres)]
        public double area
        {
            get
            {
                return _area;
            }
            set
            {
                _area = Math.Max(0, value);
            }
        }

        /// <summary>
        /// Gives a new Quantity area in square kilometres
        /// </summary>
        /// <returns></returns>
        public Quantity qttArea()
        {
            return new Quantity(area, Unit.PredefinedUnit(CommonUnits.squareKilometres));
        }

        private const double ONE_MILLION = 1000000.0;
        /// <summary>
        /// Gets or sets the area in square metres
        /// </summary>
        public double areaInSquareMeters
        {
            get
            {
                return ONE_MILLION * area;
            }
            set
            {
                area = value / ONE_MILLION;
            }
        }
        /// <summary>
        /// Returns the catchment characteristics name
        /// </summary>
        public string name;

        /// <summary>
        /// Returns a string with the catchment characteristics status
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Name: " + name + Environment.NewLine
                + "Area: " + area.ToString() + " " + Unit.PredefinedUnit(CommonUnits.squareKilometres).ToString() + Environment.NewLine;
        }

        /// <summary>
        /// Returns true if the input string is valid, and will be converted if it is
        /// </summary>
        /// <param name="str"></param>
        /// <param name="cc"></param>
        /// <returns></returns>
        public static bool tryParse(string str, out CatchmentCharacteristics cc)
        {
            cc = new CatchmentCharacteristics();

            try
            {
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(Environment.NewLine);
                
                string[] text = r.Split(str);
                cc.name = text[0].Remove(0, 6);
                cc.area = double.Parse(text[1].Split(' ')[1]);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the values of the input value to this Catchment class
        /// </summary>
        /// <param name="cc"></param>
        public void copyFrom(CatchmentCharacteristics cc)
        {
            if (cc == null) { return; }
            area = cc.area;
            name = cc.name;
        }
    }
}
