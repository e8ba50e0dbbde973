/*
 * Declares an empty public CumulativeCurve class with no members.
 */
using System.Windows.Forms.DataVisualization.Charting;
using TIME.Core;
using TIME.DataTypes;

namespace TIME.Winforms.GraphControlTools
{
    public class CumulativeCurve
    {
    }
}
