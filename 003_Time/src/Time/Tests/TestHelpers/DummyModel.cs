/*
 * A test model whose members carry parameter, input, output, range and default-value attributes.
 * It gives metadata and reflection code varied members to inspect. Each step computes Output as
 * Rainfall minus PET. When an input raster is present, it also records that raster's average and
 * produces a raster of the same shape filled with Rainfall.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using TIME.Core;
using TIME.Core.Exceptions;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;

namespace TIME.Tests.TestHelpers
{
    public class DummyModel : Model
    {
        private double _constraining;
        [Minimum(0), Maximum(1), Parameter]
        public double ConstrainingParam
        {
            get
            {
                return _constraining;
            }
            // Clamps to [0, 1] and keeps ConstrainedParam at 1 minus the stored value. For
            // example, setting 1.4 stores 1 and sets ConstrainedParam to 0.
            set
            {
                _constraining = Math.Max(0, Math.Min(1, value));
                ConstrainedParam = 1 - _constraining;
            }
        }

        [Minimum(0), Parameter]
        public double ParamProperty { get; set; }

        [Minimum(0), Parameter]
        public int IntProperty { get; set; }

        /// <summary>
        /// Looks up the public field named rasterOut by reflection, so renaming the field makes
        /// this return null.
        /// </summary>
        public FieldInfo rasterOutField
        {
            get { return this.GetType().GetField("rasterOut"); }
        }

        public FieldInfo rasterInField
        {
            get { return this.GetType().GetField("rasterIn"); }
        }

        [Minimum(0), Maximum(1), Parameter]
        public double ConstrainedParam;

        [Minimum(0), Maximum(25), Input]
        public double Rainfall;
        [Minimum(0), Maximum(25), Input]
        public double PET;

        [Minimum(0)]
        public double PositiveParameter;

        [Maximum(0)]
        public double NegativeParameter;

        [Maximum(1), Minimum(0), Parameter, DefaultValue(0.5)]
        public double DefaultParameter;

        [WorksWith(typeof(double))]
        public ArrayList variousDoubles = new ArrayList();

        public DummyEnum Code;

        [Output]
        public int intField;

        [Output]
        public double Output;

        [Input]
        public Raster rasterIn;

        [Output]
        public Raster rasterOut;

        [Output]
        public double rasterSummary;

        public string Name;

        /// <summary>
        /// Reset gives rasterOut a 10 × 10 raster; runTimeStep replaces it only when rasterIn is
        /// set.
        /// </summary>
        public override void reset()
        {
            rasterOut = new Raster(10, 10);
        }

        public override void runTimeStep()
        {
            Output = Rainfall - PET;
            if (rasterIn != null)
            {
                rasterSummary = rasterIn.average();
                // A blank raster with rasterIn's geometry, then filled uniformly with the current
                // Rainfall.
                rasterOut = (Raster)rasterIn.blankData();
                rasterOut.uniform(Rainfall);
            }
        }
    }
}
