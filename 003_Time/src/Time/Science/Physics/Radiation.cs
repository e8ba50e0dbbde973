using System;


namespace TIME.Science.Physics
{
    /// <summary>
    /// Class performing calculations commonly used in distributed modelling of ground temperature variations.
    /// </summary>
    /// <remarks>
    /// Title : Spatial distribution of air temperature and the influence of urbanization: A celluar automata model
    /// </remarks>
    public static class Radiation
    {
        #region Constants

        /// <summary>
        /// A constant representing the maximum solar intensity [W/m^2] observable at the surface of the earth
        /// </summary>
        private const double MAX_SOLAR_RADIATION = 1000.0/*W/m^2*/;

        /// <summary>
        /// Surface albedo given a waterlogged surface
        /// </summary>
        private const double SURFACE_ALBEDO = 0.1;

        /// <summary>
        /// Emissivity of water.
        /// </summary>
        private const double EMMISSIVITY_OF_WATER = 0.972;

        /// <summary>
        /// Latent heat of evaporation of water [J/kg].
        /// </summary>
        private const double LATENT_HEAT_OF_EVAPORATION = 2.5e6;

        /// <summary>
        /// Exchange coefficient to account for turbulent fluxes between air and sediments.
        /// </summary>
        private const double EXCHANGE_COEFFICIENT_SENSIBLE_HEAT = 0.002;

        /// <summary>
        /// Exchange coefficient to account for turbulent fluxes between air and sediments.
        /// </summary>
        private const double EXCHANGE_COEFFICIENT_EVAPORATIVE_HEAT = 0.003;

        /// <summary>
        /// Factor converting degrees to radians.
        /// </summary>
        private const double DEG_TO_RAD = Math.PI / 180.0;

        #endregion

        #region Private Methods

        /// <summary>
        /// Calculates the sine of the solar elevation angle.
        /// </summary>
        /// <param name="latitude">the latitude in degrees</param>
        /// <param name="dayOfYear">the day of the year</param>
        /// <param name="hourOfDay">the hour of the day</param>
        /// <returns>the sine of the solar elevation angle</returns>
        private static double SinSolarElev(double latitude, int dayOfYear, int hourOfDay)
        {
            double phi = DEG_TO_RAD * latitude;

            double omega_m = DEG_TO_RAD * (-23.4 * Math.Cos(DEG_TO_RAD * (360 * (dayOfYear + 10) / 365)));
            double omega_s = DEG_TO_RAD * (15 * (12 - hourOfDay));

            return Math.Sin(phi) * Math.Sin(omega_m) + Math.Cos(phi) * Math.Cos(omega_m) * Math.Cos(omega_s);
        }

        /// <summary>
        /// Calculates the vapour pressure at the water surface.
        /// </summary>
        /// <param name="airTemperature">the air temperature in [C]</param>
        /// <param name="relativeHumidity">the relative humidity of the air [%]</param>
        /// <returns>the vapour pressure in [Pa]</returns>
        private static double VaporPressureOfWater(double airTemperature, double relativeHumidity)
        {
            return (relativeHumidity / 100) * 610.6/*PA*/ * Math.Exp(17.27 * airTemperature / (airTemperature + 237.3));
        }

        private static double VaporPressureAtWaterSurface(double airTemperature)
        {
            // assuming atmosphere stability !!!
            double waterTemp = 1.2 * airTemperature;

            double relativeHumid = 100.0;

            return Radiation.VaporPressureOfWater(waterTemp, relativeHumid);

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calculates the incoming solarradiation.
        /// </summary>
        public static double QI(double latitude, int dayOfYear, int hourOfDay)
        {
            return 900/*W/m^2*/ * Math.Max(0.0, Radiation.SinSolarElev(latitude, dayOfYear, hourOfDay));
        }

        /// <summary>
        /// Calculates the incoming longwave radiation from the water surface.
        /// </summary>
        public static double QB_fromWaterSurface(double airTemperature, double relativeHumidity)
        {
            double waterTemperature = Physics.CelciusToKelvin(1.2 * airTemperature);
            double vapourPressure = VaporPressureOfWater(airTemperature, relativeHumidity) / 100.0;

            double radiationX = 5.5116288E-8 * Math.Pow(waterTemperature, 4.0);
            double reflectionCoeff = (0.39 - 0.05 * (Math.Sqrt(vapourPressure)));
            double reflection = radiationX * reflectionCoeff;

            return reflection;
        }

        /// <summary>
        /// Calculates the latent heat flux at time t.
        /// </summary>
        public static double QE(double airTemperature, double windspeed, double relativeHumidity)
        {
            double airSpec = 0.622 * VaporPressureAtWaterSurface(airTemperature) / PhysicalConstants.STANDARD_ATMOSPHERE;

            double waterSpec = 0.622 * VaporPressureOfWater(airTemperature, relativeHumidity) / PhysicalConstants.STANDARD_ATMOSPHERE;

            return LATENT_HEAT_OF_EVAPORATION
                * Atmosphere.DensityOfDryAir(airTemperature, PhysicalConstants.STANDARD_ATMOSPHERE)
                * EXCHANGE_COEFFICIENT_EVAPORATIVE_HEAT
                * windspeed
                * (airSpec - waterSpec);
        }

        /// <summary>
        /// Calculates the sensible heat flux at time t. 
        /// </summary>
        public static double QS(double airTemperature, double windSpeed)
        {
            double waterTemperature = 1.2 * airTemperature;

            return Atmosphere.HEAT_CAPACITY_OF_AIR
                * Atmosphere.DensityOfDryAir(waterTemperature, PhysicalConstants.STANDARD_ATMOSPHERE)
                * EXCHANGE_COEFFICIENT_SENSIBLE_HEAT
                * windSpeed
                * (waterTemperature - airTemperature);

        }

        /// <summary>
        /// Calculates Attenuation Coefficient (Ac) (empirical formula by Arst & Karro).
        /// </summary>
        public static double LightAttenuationCoefficient(double turbidity)
        {
            return 0.45 + 0.14 * turbidity;
        }

        /// <summary>
        /// Calculates Attenuation Coefficient (Ac), a measure for attenuation of solar radiation with depth.
        /// </summary>
        public static double LightAttenuationCoefficient(double TSSConcentration /*%*/, double opticalCrossSection /*m^2/kg*/)
        {
            double dataLightAttenuationExtinction = SURFACE_ALBEDO;
            return dataLightAttenuationExtinction + opticalCrossSection * TSSConcentration;
        }

        /// <summary>
        /// Calculates Attenuation Coefficient (Ac), a measure for attenuation of solar radiation with depth.
        /// for Secchi-Depth - TSSC relation.
        /// </summary>
        public static double LightAttenuationCoefficient(double TSSConcentration /*%*/, double alpha, double beta, double gamma)
        {
            return alpha + beta * Math.Pow(TSSConcentration, gamma);
        }


        #endregion

    }
}
