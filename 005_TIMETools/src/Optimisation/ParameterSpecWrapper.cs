/*
 * Holds a flat, settable copy of a ParameterSpec's name, bounds, current value, fixed state and
 * decimal places, and keeps the source spec for internal use.
 */
using System;
using TIME.Tools.Optimisation;
using TIME.DataTypes;
using TIME.Core.Tree;
using TIME.Core;

namespace TIME.Tools.Optimisation
{
    public class ParameterSpecWrapper : IDomainObject
    {
        /// <summary>
        /// Starts true and is cleared only when values are taken from a spec, either by the spec
        /// constructor or by Update.
        /// </summary>
        internal bool deleteFlag = true;

        public ParameterSpecWrapper() { }

        public ParameterSpecWrapper(ParameterSpec ps)
        {
            Name = ps.Name;
            ParameterSpec = ps;
            SpecMax = ps.max;
            SpecMin = ps.min;
            SpecValue = ps.Value;            
            IsFixed = ps.isFixed;
            DecimalPlaces = ps.decimalPlaces;
            AttributeName = ps.member.Name;
            deleteFlag = false;
        }

        #region IDomainObject Members

        public int id { get; set;}        

        #endregion

        public string Name { get; set; }        

        public Type ModelType { get; set; }
        
        public string ParameterSetName { get; set; }

        internal ParameterSpec ParameterSpec { get; set; }
        
        public double SpecValue { get; set; }
        
        public double SpecMin { get; set; }
        
        public double SpecMax { get; set; }
        
        public int DecimalPlaces { get; set; }        

        public bool IsFixed { get; set; }

        public string AttributeName { get; set; }

        /// <summary>
        /// Refreshes the copied values from ps but leaves the stored ParameterSpec reference and
        /// AttributeName as they were.
        /// </summary>
        internal void Update(ParameterSpec ps)
        {
            Name = ps.Name;
            SpecMax = ps.max;
            SpecMin = ps.min;
            SpecValue = ps.Value;                     
            IsFixed = ps.isFixed;
            DecimalPlaces = ps.decimalPlaces;
            deleteFlag = false;
        }
    }
}
