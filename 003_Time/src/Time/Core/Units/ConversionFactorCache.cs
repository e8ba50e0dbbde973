/*
 * Stores conversion factors looked up by time step, then by unit text, then by underlying unit
 * text. Callers check Get for null before computing a factor and storing it with Add.
 */
using System.Collections.Generic;

namespace TIME.Core.Units
{
    public static class ConversionFactorCache
    {
        /// <summary>
        /// Nested maps: time step, then unit string, then underlying unit string, leading to a
        /// factor.
        /// </summary>
        private static readonly Dictionary<double, Dictionary<string, Dictionary<string, double>>> _cache;

        static ConversionFactorCache()
        {
            _cache = new Dictionary<double, Dictionary<string, Dictionary<string, double>>>();
        }

        /// <summary>
        /// Creates any missing inner maps. Adding the same triple twice throws, because
        /// Dictionary.Add rejects an existing key.
        /// </summary>
        public static void Add(double timeStep, string unit, string underlyingUnit, double conversionFactor)
        {
            if (!_cache.ContainsKey(timeStep))
            {
                _cache.Add(timeStep, new Dictionary<string, Dictionary<string, double>>());
            }

            if (!_cache[timeStep].ContainsKey(unit))
            {
                _cache[timeStep].Add(unit, new Dictionary<string, double>());
            }

            _cache[timeStep][unit].Add(underlyingUnit, conversionFactor);
        }

        /// <summary>
        /// Returns null unless all three keys are present.
        /// </summary>
        public static double? Get(double timeStep, string unit, string underlyingUnit)
        {
            if (_cache.ContainsKey(timeStep) && _cache[timeStep].ContainsKey(unit) &&
                _cache[timeStep][unit].ContainsKey(underlyingUnit))
            {
                return _cache[timeStep][unit][underlyingUnit];
            }

            return null;
        }

        public static void Clear()
        {
            _cache.Clear();
        }
    }
}
