/*
 * Operations that work item by item on Data values. DataOperation supplies the display text,
 * symbol and font. SingleDataOperation and MultipleDataOperation walk every item of one or two
 * Data objects, write null items straight to the result as nulls, and pass each remaining value to
 * an abstract per-value calculate. Concrete operations either override only that per-value step
 * (Min, Max, random generators) or replace the whole Data-level method (trim, raster multiply,
 * merge). The loop-based results are created with blankData from an input's geometry, so they have
 * the same layout as that input.
 */
using System;
using System.Drawing;
using TIME.Tools;
using TIME.Core;
using TIME.Science.Probability.RandomNumbers;

namespace TIME.Winforms.DataCalculator
{
    /// <summary>
    /// A base operation to combine or process data.
    /// </summary>
    public abstract class DataOperation
    {
        public abstract string shortDescription { get; }
        public abstract string longDescription { get; }

        /// <summary>
        /// Default symbol for operations that don't override it; subclasses return a short label
        /// such as "Min" or "Rand".
        /// </summary>
        public virtual string operatorSymbol
        {
            get
            {
                return " ?";
            }
        }

        /// <summary>
        /// Every read creates and returns a new 13-point Arial Font object rather than a shared
        /// one.
        /// </summary>
        public virtual System.Drawing.Font operatorFont
        {
            get
            {
                return new System.Drawing.Font("Arial", 13);
            }
        }
    }

    /// <summary>
    /// An operation that take a single piece 
    /// </summary>
    public abstract class SingleDataOperation : DataOperation
    {
        /// <summary>
        /// Gets only values that calculate(Data) has already found to be non-null, so overrides
        /// need no null test of their own.
        /// </summary>
        public abstract double calculate(double lhs);

        /// <summary>
        /// The result takes its layout from d's geometry. An item equal to d's NullValue is written
        /// as the result's own NullValue, and every other item goes through the per-value
        /// calculate. For example, with the Rand operation, d = [7, null, 3] becomes [r1, null,
        /// r2].
        /// </summary>
        public virtual Data calculate(Data d)
        {
            Data result = d.geometry.blankData();
            for (int i = 0; i < d.itemCount(); i++)
            {
                if (d[i] == d.NullValue)
                {
                    result[i] = result.NullValue;
                }
                else
                {
                    result[i] = calculate(d[i]);
                }
            }
            return result;
        }
    }


    public class RandomDistributionsDataOperation : SingleDataOperation
    {
        /// <summary>
        /// The seed is DateTime.Now.Millisecond, which is always in the range 0 to 999.
        /// </summary>
        private System.Random r = new Random(DateTime.Now.Millisecond);
        public override string operatorSymbol
        {
            get
            {
                return "Rand";
            }
        }
        public override string shortDescription
        {
            get
            {
                return "Random data with a flat distribution";
            }
        }
        public override string longDescription
        {
            get
            {
                return "Generates a Data that is compareable to the given data, with random numbers having a flat distribution between 0 and 1";
            }
        }
        /// <summary>
        /// The input value is ignored; System.Random.NextDouble returns a value in [0, 1), so only
        /// the position of non-null items carries over from the input.
        /// </summary>
        public override double calculate(double lhs)
        {
            return r.NextDouble();
        }
    }
    public class GaussianGeneratorDataOperation : SingleDataOperation
    {
        /// <summary>
        /// Seeded the same way as the flat generator, from the current millisecond (0 to 999).
        /// </summary>
        private GaussianGenerator g = new GaussianGenerator(DateTime.Now.Millisecond);
        public override string operatorSymbol
        {
            get
            {
                return "Gaus";
            }
        }
        public override string shortDescription
        {
            get
            {
                return "Random data with a gaussian distribution";
            }
        }
        public override string longDescription
        {
            get
            {
                return "Generates a Data that is compareable to the given data, with gaussian generated numbers having a mean of 0 and a standard deviation of 1";
            }
        }
        public override double calculate(double lhs)
        {
            return ((RandomNumberGenerator)g).NextDouble();
        }
    }

    public class TrimRasterDataOperation : SingleDataOperation
    {
        public override string operatorSymbol
        {
            get
            {
                return "trim";
            }
        }
        public override string shortDescription
        {
            get
            {
                return "Trim a Raster";
            }
        }
        public override string longDescription
        {
            get
            {
                return "Trims the raster to its minimum possible size.";
            }
        }
        /// <summary>
        /// Works on the whole object and never uses the per-value path. It calls trim on the Raster
        /// it was given and returns that same instance, so the caller's input is changed; any Data
        /// that is not a Raster gives null.
        /// </summary>
        public override Data calculate(Data d)
        {
            TIME.DataTypes.Raster r = d as TIME.DataTypes.Raster;
            if (r == null)
            {
                return null;
            }
            r.trim();
            return r;
        }
        public override double calculate(double d)
        {
            return 0;
        }
    }

    public abstract class MultipleDataOperation : DataOperation
    {
        /// <summary>
        /// Gets only pairs in which neither side is null, when called from the Data-level overloads
        /// of this class.
        /// </summary>
        public abstract double calculate(double lhs, double rhs);

        /// <summary>
        /// Fails with ArgumentException before doing any work if the two Data are not comparable.
        /// An item is null in the result if either side is null there. For example, with Min, lhs =
        /// [1, null, 4] and rhs = [2, 3, null] give [1, null, null].
        /// </summary>
        public virtual Data calculate(Data lhs, Data rhs)
        {
            if (!lhs.comparable(rhs))
            {
                throw new System.ArgumentException("lhs and rhs must be comparable", "rhs");
            }
            // Both null markers are read once before the loop because each Data can have its own
            // NullValue.
            double lhsNullValue = lhs.NullValue;
            double rhsNullValue = rhs.NullValue;
            Data result = lhs.geometry.blankData();
            for (int i = 0; i < lhs.itemCount(); i++)
            {
                double lV = lhs[i];
                double rV = rhs[i];
                if (lV == lhsNullValue || rV == rhsNullValue)
                {
                    result[i] = result.NullValue;
                }
                else
                {
                    result[i] = calculate(lhs[i], rhs[i]);
                }
            }
            return result;
        }
        /// <summary>
        /// Only lhs items are checked for nulls; the scalar rhs is passed through as it is, even if
        /// it equals a null marker.
        /// </summary>
        public virtual Data calculate(Data lhs, double rhs)
        {
            double lhsNullValue = lhs.NullValue;
            Data result = lhs.geometry.blankData();
            for (int i = 0; i < lhs.itemCount(); i++)
            {
                double lV = lhs[i];
                if (lV == lhsNullValue)
                {
                    result[i] = result.NullValue;
                }
                else
                {
                    result[i] = calculate(lhs[i], rhs);
                }
            }
            return result;
        }
        /// <summary>
        /// Mirror of the overload above: the scalar lhs is applied to every non-null item of rhs,
        /// and the result takes rhs's geometry.
        /// </summary>
        public virtual Data calculate(double lhs, Data rhs)
        {
            double rhsNullValue = rhs.NullValue;
            Data result = rhs.geometry.blankData();
            for (int i = 0; i < rhs.itemCount(); i++)
            {
                double rV = rhs[i];
                if (rV == rhsNullValue)
                {
                    result[i] = result.NullValue;
                }
                else
                {
                    result[i] = calculate(lhs, rhs[i]);
                }
            }
            return result;
        }
    }

    public class MulitResolutionRasterMulitplierMultipleDataOperation : MultipleDataOperation
    {
        public override string operatorSymbol
        {
            get
            {
                return "Ras x";
            }
        }
        public override string shortDescription
        {
            get
            {
                return "Raster Multiplier (NN)";
            }
        }
        public override string longDescription
        {
            get
            {
                return "Multiplys two rasters together based on cell co-ordinates. \"Nearest Neighbour ReSampling\" has been used for grids of differernt resolutions.";
            }
        }
        /// <summary>
        /// Both inputs must be Raster instances. All the work goes to NearestNeighbourMultiplier,
        /// so the base class's comparable check and its item-by-item null handling are not used
        /// here.
        /// </summary>
        public override Data calculate(Data lhs, Data rhs)
        {
            TIME.DataTypes.Raster lhsR = lhs as TIME.DataTypes.Raster;
            TIME.DataTypes.Raster rhsR = rhs as TIME.DataTypes.Raster;
            if (lhsR == null || rhsR == null)
            {
                throw new Exception("This operation only works with two Rasters.");
            }
            return TIME.Tools.DataTools.RasterMultiplier.NearestNeighbourMultiplier(new TIME.DataTypes.Raster[] { lhsR, rhsR });
        }
        /// <summary>
        /// There is no per-value form of this operation; it is only defined between two Rasters.
        /// </summary>
        public override double calculate(double lhs, double rhs)
        {
            throw new Exception("This operation only works with two Rasters.");
        }
    }



    public class MinimumDataOperation : MultipleDataOperation
    {
        public override string operatorSymbol
        {
            get
            {
                return "Min";
            }
        }
        public override string shortDescription
        {
            get
            {
                return "Minimum value";
            }
        }
        public override string longDescription
        {
            get
            {
                return "Returns the minimum value at each point";
            }
        }
        /// <summary>
        /// Only non-null pairs reach here. For example, lhs 4 and rhs 2.5 give 2.5.
        /// </summary>
        public override double calculate(double lhs, double rhs)
        {
            return Math.Min(lhs, rhs);
        }
    }
    public class MaximumDataOperation : MultipleDataOperation
    {
        public override string operatorSymbol
        {
            get
            {
                return "Max";
            }
        }
        public override string shortDescription
        {
            get
            {
                return "Maximum value";
            }
        }
        public override string longDescription
        {
            get
            {
                return "Returns the maximum value at each point";
            }
        }
        public override double calculate(double lhs, double rhs)
        {
            return Math.Max(lhs, rhs);
        }
    }

    public class MergeDataOperation : MultipleDataOperation
    {
        public override string operatorSymbol
        {
            get
            {
                return "merg";
            }
        }
        public override string shortDescription
        {
            get
            {
                return "Merge Data";
            }
        }
        public override string longDescription
        {
            get
            {
                return "Result has the same geometery as the LHS, where null on the LHS replaced by value in RHS.";
            }
        }
        /// <summary>
        /// Where an lhs item is null, the rhs item is copied as it is, even when that item is
        /// itself rhs's null value. Otherwise the per-value rule keeps the lhs item. For example,
        /// lhs = [5, null, 2] and rhs = [9, 8, 7] give [5, 8, 2].
        /// </summary>
        public override Data calculate(Data lhs, Data rhs)
        {
            if (!lhs.comparable(rhs))
            {
                throw new System.ArgumentException("lhs and rhs must be comparable", "rhs");
            }
            double lhsNullValue = lhs.NullValue;
            Data result = lhs.geometry.blankData();
            for (int i = 0; i < lhs.itemCount(); i++)
            {
                result[i] = (lhs[i] == lhsNullValue) ? rhs[i] : calculate(lhs[i], rhs[i]);
            }
            return result;
        }
        /// <summary>
        /// This overload has no null check of its own. The replacement comes from the per-value
        /// rule, which swaps in the scalar wherever an lhs item equals Data.DEFAULT_NULL_VALUE.
        /// </summary>
        public override Data calculate(Data lhs, double rhs)
        {
            Data result = lhs.geometry.blankData();
            for (int i = 0; i < lhs.itemCount(); i++)
            {
                result[i] = calculate(lhs[i], rhs);
            }
            return result;
        }
        /// <summary>
        /// The result takes its layout from rhs's geometry. The scalar lhs decides every item: it
        /// is returned each time unless it equals Data.DEFAULT_NULL_VALUE, in which case each rhs
        /// item is copied.
        /// </summary>
        public override Data calculate(double lhs, Data rhs)
        {
            Data result = rhs.geometry.blankData();
            for (int i = 0; i < rhs.itemCount(); i++)
            {
                result[i] = calculate(lhs, rhs[i]);
            }
            return result;
        }
        /// <summary>
        /// The test is against Data.DEFAULT_NULL_VALUE, not the NullValue of a particular Data
        /// object. For example, (3, 9) gives 3, and (DEFAULT_NULL_VALUE, 9) gives 9.
        /// </summary>
        public override double calculate(double lhs, double rhs)
        {
            if (lhs != Data.DEFAULT_NULL_VALUE)
            {
                return lhs;
            }
            return rhs;
        }
    }
}
