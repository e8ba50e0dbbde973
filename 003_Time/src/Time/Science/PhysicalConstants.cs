namespace TIME.Science
{
    /// <summary>
    /// Class holding commonly used physical constants.
    /// </summary>
    public sealed class PhysicalConstants
    {
        /// <summary>
        /// Atomic mass constant [kg].
        /// </summary>
        public const double ATOMIC_MASS_CONSTANT = 1.66053886e-27;

        /// <summary>
        /// Avogadro constant [1/mol].
        /// </summary>
        public const double AVOGADRO_CONSTANT = 6.0221415e+23;

        /// <summary>
        /// Boltzmann constant [J/K].
        /// </summary>
        public const double BOLTZMANN_CONSTANT = 1.3806505e-23;

        /// <summary>
        /// Characteristic impedance of vacuum [Ohm].
        /// </summary>
        public const double CHARACTERISTIC_IMPEDANCE_OF_VACUUM = 376.730313461;

        /// <summary>
        /// Electric constant [F/m].
        /// </summary>
        public const double ELECTRIC_CONSTANT = 8.854187817e-12;

        /// <summary>
        /// Elementary charge [C].
        /// </summary>
        public const double ELEMENTARY_CHARGE = 1.60217653e-19;

        /// <summary>
        /// Newtonian constant of gravitation [m^3/(kg*s^2)].
        /// </summary>
        public const double GRAVITATION_CONSTANT = 6.6742e-11;

        /// <summary>
        /// Stefan-Boltzmann constant [W/(m^2*K^4)].
        /// </summary>
        public const double STEFAN_BOLTZMANN_CONSTANT = 5.6704e-08;

        /// <summary>
        /// Speed of light in vacuum [m/s].
        /// </summary>
        public const double SPEED_OF_LIGHT_VACUUM = 2.99792458e+08;

        /// <summary>
        /// Molar volume of an ideal gas at standard atmosphere [m^3/mol].
        /// </summary>
        public const double MOLAR_VOLUME_OF_IDEAL_GAS_ATMOSPHERIC = 0.022413996;

        /// <summary>
        /// Molar volume of an ideal gas [m^3/mol].
        /// </summary>
        public const double MOLAR_VOLUME_OF_IDEAL_GAS = 0.022710981;

        /// <summary>
        /// Standard atmosphere [Pa].
        /// </summary>
        public const double STANDARD_ATMOSPHERE = 101325.0;

        /// <summary>
        /// Standard acceleration of gravity [m/s^2].
        /// </summary>
        public const double STANDARD_ACCELERATION_OF_GRAVITY = 9.80665;
    }
}
