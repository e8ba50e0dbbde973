/*
 * Labels a date axis from a seasonal time step. When the step is a LabeledSeasonalTimeStep, an
 * axis value is turned into a date and shown as that step's label followed by the year; otherwise
 * the inherited date formatting is used.
 */
using System;
using TIME.DataTypes;

namespace TIME.Visualisation.Decorators.AxisTransforms
{
    public class SeasonalTransform : DateTransform
    {
        #region Constructors
        public SeasonalTransform(TimeStep ts)
        {
            _tstep = ts;
            // _sts holds the typed step only when this cast succeeds, and it is read only under
            // the same type test.
            if (_tstep is LabeledSeasonalTimeStep)
                _sts = (LabeledSeasonalTimeStep)ts;
        }
        #endregion

        #region Properties
        public TimeStep timeStep
        {
            get { return _tstep; }
        }
        #endregion

        #region DateTransform Members
        public override string InverseTransform(double x, int decimalPlaces)
        {
            if (_tstep is LabeledSeasonalTimeStep)
            {
                DateTime tmpDate = TimeSeries.dateTimeForDouble(x);
                string label = _sts.label(tmpDate);
                // A date with no season label falls back to plain date formatting rather than
                // printing only a year.
                if (label == "")
                    return base.InverseTransform(x, decimalPlaces);
                return label + " " + tmpDate.Year;
            }
            else
                return base.InverseTransform(x, decimalPlaces);
        }
        #endregion

        #region Attributes
        LabeledSeasonalTimeStep _sts;
        TimeStep _tstep;
        #endregion
    }
}
