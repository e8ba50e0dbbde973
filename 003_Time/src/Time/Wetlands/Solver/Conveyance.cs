/*
 * Models one link between two cells. Its flow is a conveyance function of a weighted mid level,
 * multiplied by the square root of the difference in reduced levels, and the sign of the result
 * depends on which endpoint asks. Each direction can be switched off independently, which gives a
 * one-way link.
 */
using System;
using TIME.Science.Mathematics.Functions;

namespace TIME.Wetlands.Solver
{
	internal class Conveyance
	{
		internal int Left { get; private set; }
		internal double Weighting { get; private set; }
		internal int Right { get; private set; }
		internal LinearPerPartFunction Relationship { get; private set; }
		internal bool AllowLeftToRightFlow { get; private set; }
		internal bool AllowRightToLeftFlow { get; private set; }

		internal Conveyance(int left, int right, LinearPerPartFunction conveyance, double weighting = 0.5,
			bool leftToRightFlow = true, bool rightToLeftFlow = true)
		{
			this.Left = left;
			this.Right = right;
			this.Relationship = conveyance;
			this.Weighting = weighting;
			AllowLeftToRightFlow = leftToRightFlow;
			AllowRightToLeftFlow = rightToLeftFlow;
		}

		/// <summary>
		/// Reads both endpoints' reduced levels from the trial solution.
		/// </summary>
		internal double GetFlowFrom(SolutionCluster cluster, int cell)
		{
			double leftLevel = cluster.ReducedLevel(Left);
			double rightLevel = cluster.ReducedLevel(Right);
			return GetFlowFrom(leftLevel, rightLevel, cell);
		}

		internal double GetFlowFrom(double leftLevel, double rightLevel, int cell)
		{
			if (leftLevel == rightLevel)
			{
				return 0;
			}

			if (leftLevel > rightLevel && !AllowLeftToRightFlow)
			{
				return 0;
			}

			if (rightLevel > leftLevel && !AllowRightToLeftFlow)
			{
				return 0;
			}

			// This check is reached only when the levels differ and flow in that direction is
			// allowed; in the earlier cases, a cell that is not on the link simply gets 0 rather
			// than an exception.
			if (cell != Left && cell != Right)
			{
				throw new ArgumentException("trying to find irrelevant conveyance flow");
			}
			double flow;
			// For example, with weighting 0.5, left level 10 and right level 6: mid is 8, gradient
			// is 4, root is 2, and flow is 2*f(8), returned as +flow to Left and -flow to Right.
			var mid = leftLevel*this.Weighting + rightLevel*(1 - Weighting);
			var z = this.Relationship.f(mid);
			var gradient = leftLevel - rightLevel;
			var root = Math.Sqrt(Math.Abs(gradient));
			flow = z*root;
			if (leftLevel > rightLevel && AllowLeftToRightFlow)
			{
				if (cell == Left)
				{
					return flow;
				}
				if (cell == Right)
				{
					return -flow;
				}
				else
				{
					throw new ArgumentException("trying to find irrelevant conveyance flow");
				}
			}
			else if (rightLevel > leftLevel && AllowRightToLeftFlow)
			{
				if (cell == Left)
				{
					return -flow;
				}
				if (cell == Right)
				{
					return flow;
				}
				else
				{
					throw new ArgumentException("trying to find irrelevant conveyance flow");
				}
			}
			// Reached when neither level comparison holds, as happens with a NaN level.
			return 0;
		}
	}
}
