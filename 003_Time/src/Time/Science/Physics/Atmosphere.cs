namespace TIME.Science.Physics
{
    /// <summary>
    /// Class representing the atmosphere.
    /// </summary>
    /// <remarks>
    /// Sources : paper Spatial distribution of air temperature and the influence of urbanization:A celluar automata model
    /// </remarks>
    public class Atmosphere
    {
        #region Constants

        /// <summary>
        /// Mass of one mole of dry air [kg/mol].
        /// </summary>
        public const double MOLAR_MASS_DRY_AIR = 0.0289644;

        /// <summary>
        /// Mass of one mole of water [kg/mol].
        /// </summary>
        public const double MOLAR_MASS_WATER = 0.018016;

        /// <summary>
        /// Technically the specific molar gas constant or the ideal gas constant.
        /// </summary>
        public const double GAS_CONSTANT_R = 8.31432;

        /// <summary>
        /// Specific gas constant (gas constant) for dry air [J/(kg*K)].
        /// </summary>
        public const double GAS_CONSTANT_DRY_AIR = 287.0530720470647;

        /// <summary>
        /// Specific gas constant (gas constant) for water vapour [J/(kg*K)].
        /// </summary>
        public const double GAS_CONSTANT_WATER_VAPOUR = 461.49644760213147;

        /// <summary>
        /// Heat capacitiy of air [J/(kg*K)].
        /// </summary>
        public const double HEAT_CAPACITY_OF_AIR = 1004.68;

        #endregion

        /// <summary>
        /// Prevent default contstruction.
        /// </summary>
        private Atmosphere() { }

        /// <summary>
        /// Calculates the density of dry air at a given temperature and hydrostatic pressure.
        /// </summary>
        /// <param name="temperature">the temperature in degree Celcius</param>
        /// <param name="pressure">the pressure in Pa</param>
        /// <returns>the density of dry air [kg/m^3]</returns>
        public static double DensityOfDryAir(double temperature, double pressure)
        {
            return pressure / (Atmosphere.GAS_CONSTANT_DRY_AIR * Physics.CelciusToKelvin(temperature));
        }
    }
    
}
