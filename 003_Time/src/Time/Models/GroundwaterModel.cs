/*
 * Abstract base for groundwater models: takes recharge and lateral flow as depths in mm per day,
 * exposes base flow as a volume in cubic metres, and carries a catchment description of which each
 * clone gets its own copy.
 */
using System;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Models
{
    public abstract class GroundwaterModel : Model
        , ICloneable
    {
        public GroundwaterModel()
        {
            // Gives every model a catchment from the start.
            _cc = new CatchmentCharacteristics();
        }

        [CalculationUnits(CommonUnits.mmPerDay)]
        [Aka("Recharge to groundwater")]
        [ExpectedUnits(CommonUnits.mmPerDay)]
        [Input]
        public double recharge;

        [Input]
        [ExpectedUnits(CommonUnits.mmPerDay)]
        [Aka("Lateral flow (interflow)")]
        [CalculationUnits(CommonUnits.mmPerDay)]
        public double lateralFlow;

        [ExpectedUnits(CommonUnits.cubicMetres)]
        [Aka("Base Flow")]
        [CalculationUnits(CommonUnits.cubicMetres)]
        [Output,Minimum(0.0)]
        public double baseFlow; //volume generated during timestep

        #region Properties and Fields
        [Ignore]
        public string Name;
        
        private CatchmentCharacteristics _cc;
        [TIME.Core.Metadata.Ignore]
        public CatchmentCharacteristics catchment
        {
            get { return _cc; }
            // Null is ignored, so the catchment set by the constructor is never cleared to null
            // through this setter.
            set { if (value != null) { _cc = value; } }
        }
        #endregion

        public virtual object Clone()
        {
            GroundwaterModel output = (GroundwaterModel)semiShallowCopy();
            //copy this catchment characteristics
            if (_cc != null)
            {
                // Replaced with a clone holding the same id, area and name, so changing the copy's
                // catchment leaves the original's alone.
                output._cc = _cc.clone();
            }
            else
            {
                output._cc = null;
            }
            return output;
        }
    }
}
