using System;
using System.ComponentModel;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Models.Components.PET
{
    /// <summary>
    /// Calculates evapotranspiration from daily temperatures using the Hargreaves method
    /// </summary>
    [Status(Core.Metadata.StatusEnum.Beta)]
    [LastModified("11/12/2003")]
    [Author("Please enter authorship")]
    public class Hargreaves : Model
    {
        #region Declaration section
        [Input]
        [CalculationUnits(DerivedQuantity.celsius)]
        public double Tmax;

        [Input]
        [CalculationUnits(DerivedQuantity.celsius)]
        public double Tmin;

        [Input]
        [CalculationUnits(DerivedQuantity.celsius)]
        public double Tave;

        [Input]
        public double Jday;

        /// <summary>
        /// Parameter A
        /// </summary>
        /// <remarks>
        /// Originally was "0.0023", but there is data to indicate that varying it between 0.0023 and 0.0032 may improve results.
        /// This is being attributed to effects of area and other such factors not covered in Hargreaves work.
        /// 
        /// Other suggestions have been for 0.00212
        /// </remarks>
        [DefaultValue(0.0028)]
        [Parameter]
        [Minimum(0.0023)]
        [Maximum(0.0032)]
        [Aka("Parameter A")]
        public double a;

        [DefaultValue(0.55)]
        [Parameter]
        [Minimum(0.50)]
        [Maximum(0.60)]
        [Aka("Parameter B")]
        public double b;

        [Output]
        [CalculationUnits(CommonUnits.millimetres)]
        public double ET;

        #endregion End Of Declaration Section

        public override void runTimeStep()
        {
            const double latitudeRadians = 0.6370427254956716;
            double latent_htvap = 2.501 - 0.002361 * Tave;
            double recip_dsqr = 1.0 + 0.0335 * Math.Cos(Jday / 58.09);
            double declin_solar = Math.Asin(0.4102 * Math.Sin((Jday - 82) / 58.09));
            double sunset_hangle = Math.Acos(-Math.Tan(latitudeRadians) * Math.Tan(declin_solar));
            double radiation_extra = 15.0 * 2.0 * recip_dsqr * (sunset_hangle * Math.Sin(latitudeRadians) * Math.Sin(declin_solar) + Math.Cos(latitudeRadians) * Math.Cos(declin_solar) * Math.Sin(sunset_hangle));
            ET = a * (radiation_extra / latent_htvap) * (Tave + 17.8) * Math.Pow((Tmax - Tmin), b);
        }
    }

}
