namespace TIME.Science.Physics
{
    /// <summary>
    /// Class for some commonly used physical formulas.
    /// </summary>
    public class Physics
    {

        /// <summary>
        /// Physical constant for the ice point. (http://en.wikipedia.org/wiki/History_of_the_metre#Unit_of_temperature) .
        /// </summary>
        public const double ICE_POINT = 273.15;
        
        /// <summary>
        /// Prevent default construction.
        /// </summary>
        private Physics() { }

     
        /// <summary>
        /// Converts degree Celcius to degree Kelvin.
        /// </summary>
        /// <param name="temperatureC">the temperature in Celcius</param>
        /// <returns>the temperature in Kelvin</returns>
        public static double CelciusToKelvin(double temperatureC)
        {
            return temperatureC + ICE_POINT;
        }

        /// <summary>
        /// Converts degree Kelvin to degree Celcius.
        /// </summary>
        /// <param name="temperatureK">the temperature in Kelvin</param>
        /// <returns>the temperature in Celcius</returns>
        public static double KelvinToCelcius(double temperatureK)
        {
            return temperatureK - ICE_POINT;
        }

    }
}
