using System.Drawing;

namespace TIME.Winforms.Designers
{
    /// <summary>
    /// One class (bin) of a data set's values, from Min to Max, drawn in Color (empty until a
    /// boundary tag or a colour scheme gives it one).
    /// </summary>
    public class DataClass
    {
        public TIME.Core.Data Data;
        public double Min;
        public double Max;
        public Color Color;
    }
}
