using System;
using System.Collections.Generic;
using TIME.DataTypes;
using TIME.Science.Hydrology;


namespace TIME.Science.Mathematics.Functions
{
    public abstract class InterpolatedFunction : ICloneableUnivariateFunction
    {
        #region Enum

        public enum BoundaryConditions
        {
            None,
            OutOfRangeBottom, //In this situation out of range points are considered applicable
            OutOfRangeTop, //In this situation out of range points are considered applicable
            OutOfRangeBottomAndTop //In this situation out of range points are considered applicable
        }

        public int id { get; set; }

        #endregion Enum

        #region Data

        private BoundaryConditions _range;
        protected RedBlackLeftLeaningDoubleTree _sortedPoints;
        protected IDictionary<double, double> _xyPersistableList; 

        #endregion Data

        #region Abstract

        /// <summary>
        /// Obtain the value of y where the line intercepts at x. That is: y = f(x)
        /// </summary>
        /// <param name="x">the value of x</param>
        /// <returns></returns>
        public abstract double f(double x);

        public abstract ICloneableUnivariateFunction deepCopy();

        #endregion Abstract

        #region Constructor

        protected InterpolatedFunction()
        {
            _sortedPoints = new RedBlackLeftLeaningDoubleTree();
        }

        #endregion Constructor

        #region Internal Properties

        protected IDictionary<double, double> xyPersistableList
        {
            get
            {
                if (this._xyPersistableList == null)
                {
                    this._xyPersistableList = new Dictionary<double, double>();
                } else
                {
                    this._xyPersistableList.Clear();
                }

                for (int i = 0; i < this.Count; i++) {
                    this._xyPersistableList[xValue(i)] = yValue(i);
                }


                return this._xyPersistableList;
            }
            set
            {
                reset(); 
                this._xyPersistableList = value;
                foreach (KeyValuePair<double, double> xy in this._xyPersistableList)
                {
                    this[xy.Key] = xy.Value;
                }
            }
        }

        public virtual double this[double x]
        {
            get
            {
                return this._sortedPoints[x];
            }
            set
            {
                this._sortedPoints[x] = value;
            }
        }

        public BoundaryConditions Range
        {
            get
            {
                return _range;
            }
            set
            {
                _range = value;
            }
        }

        public double yMax
        {
            get
            {
                if (this._sortedPoints.Count == 0) return double.NegativeInfinity;
                return this._sortedPoints[this._sortedPoints.Max()];
            }
        }

        public double yMin
        {
            get
            {
                if (this._sortedPoints.Count == 0) return double.NegativeInfinity;
                return this._sortedPoints[this._sortedPoints.Min()];
            }
        }

        public int Count
        {
            get
            {
                return this._sortedPoints.Count;
            }
        }

        #endregion Internal Properties

        #region Internal Overrides

        public override string ToString()
        {
            String str = "";
            foreach (KeyValuePair<double, double> pair in this._sortedPoints)
            {
                str += "{" + pair.Key + ", " + pair.Value + "}, ";
            }
            return str;
        }

        #endregion Internal Overrides

        #region Internal Methods

        public void Remove(double key)
        {
            this._sortedPoints.Remove(key);
        }

        public void Add(double x, double y)
        {
            this._sortedPoints.Add(x, y);
        }

        public bool Contains(double x)
        {
            return this._sortedPoints.Contains(x);
        }

        public IEnumerator<KeyValuePair<double, double>> GetEnumerator()
        {
            return this._sortedPoints.GetEnumerator();
        }

        public double xValue(int i)
        {
            return this._sortedPoints.SortedList().Keys[i];
        }

        public double yValue(int i)
        {
            return this._sortedPoints.SortedList().Values[i];
        }

        public void copyPointsTo(InterpolatedFunction function)
        {
            function.reset();
            for (int i = 0; i < this.Count; i++)
            {
                function[xValue(i)] = yValue(i);
            }
        }

        public void copyPointsFrom(double[,] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points", this.GetType() + ".copyPointsFrom does not accept null arguments");
            }
            int numPoints = points.GetLength(0);
            int dim = points.GetLength(1);
            if (dim < 2)
            {
                throw new ArgumentException(this.GetType() + ".copyPointsFrom needs a rectangular array where the length of the second dimension must be at least two", "points");
            }
            for (int i = 0; i < numPoints; i++)
            {
                this[points[i, 0]] = points[i, 1];
            }
        }

        /// <summary>
        /// Resets the interpolation list.
        /// </summary>
        public void reset()
        {
            this._sortedPoints.Clear();
        }

        public enum EquationDirection
        {
            rising, stationary, falling
        }

        /// <summary>
        /// Creates a point of (x,y) that fits the function and is on the line where it has the specified direction (rising falling stationary) 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="direction"></param>
        /// <param name="lower">Gives the (x-,y-) values of the existing point that forms the lower bound (it forms one end of the line). The x- value has no-value if the returned x is below the lower limit of the function - in that case the second  member (y-) has no value. </param>
        /// <param name="upper">Gives the (x+,y+) values of the existing point that forms the upper bound (it forms one end of the line). The x+ value has no-value if the returned x is above the upper limit of the function - in that case the second member (y+) has no value.</param>
        public void Bounds(double x, EquationDirection direction, out KeyValuePair<double?, double?> lower, out KeyValuePair<double?, double?> upper)
        {
            this._sortedPoints.Bounds(x, direction, out lower, out upper);
        }

        #endregion Internal Methods

        #region Internal Static Methods

        public static InterpolatedFunction Collate(IList<InterpolatedFunction> interpolatedFunctions)
        {
            var function = new LinearPerPartFunction();
            List<double> xValues = new List<double>();
            foreach (InterpolatedFunction interpolatedFunction in interpolatedFunctions)
            {
                for (int i = 0; i < interpolatedFunction.Count; i++)
                {
                    var xValue = interpolatedFunction.xValue(i);
                    if (!xValues.Contains(xValue))
                    {
                        xValues.Add(xValue);
                    }
                }
            }
            foreach (double xValue in xValues)
            {
                double sum = 0;
                foreach (InterpolatedFunction interpolatedFunction in interpolatedFunctions)
                {
                    sum += interpolatedFunction.f(xValue);
                }
                function.Add(xValue, sum);
            }
            return function;
        }

        #endregion Internal Static Methods
    }

}
