/*
 * Pairs a time step's inputs with one trial level per cell and exposes per-cell quantities, mostly
 * by delegating to the ConstantCluster held in the TimeStepCluster and passing itself in. The
 * static helpers aggregate a list of sub-step solutions, such as the result of Engine.Solve. They
 * also format solutions as comma-separated rows whose columns follow PrintHeader and
 * PrintCellHeader.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TIME.Wetlands.Solver
{
	internal class SolutionCluster
	{
		private readonly TimeStepCluster cluster;
		/// <summary>
		/// The levels array is stored by reference, not copied; Engine.Solve relies on this when it
		/// updates the same array during an iteration.
		/// </summary>
		private readonly double[] levels;

		internal SolutionCluster(TimeStepCluster cluster, double[] levels)
		{
			this.cluster = cluster;
			this.levels = levels;
			// Every fixed-height cell must already hold exactly its fixed value, so the initial
			// guesses have to include those values; any mismatch throws here.
			foreach (int fixedCell in cluster.FixedHeight.Keys)
			{
				if (levels[fixedCell] != cluster.FixedHeight[fixedCell])
				{
					throw new ArgumentException("Cell " + fixedCell + " is set to " + levels[fixedCell] +
					                            " but has a fixed height of " +
					                            cluster.FixedHeight[fixedCell]);
				}
			}
		}

		internal double Level(int cell)
		{
			return levels[cell];
		}

		internal bool IsFixed(int cell)
		{
			return cluster.FixedHeight.ContainsKey(cell);
		}

		/// <summary>
		/// Returns the live array, so any change a caller makes alters this solution.
		/// </summary>
		internal double[] Levels()
		{
			return levels;
		}

		internal double ReducedLevel(int cell)
		{
			return cluster.Cluster.ReducedLevel(cell, this);
		}

		internal double EmptyReducedLevel(int cell)
		{
			return cluster.Cluster.EmptyReducedLevels[cell];
		}

		internal string PrintLevels()
		{
			StringBuilder output = new StringBuilder();
			for (int c = 0; c < levels.Length; c++)
			{
				output.Append("[cell = " + c + " level=" + Level(c) + "]");
			}
			return output.ToString();
		}

		internal double DeltaT()
		{
			return cluster.DeltaT;
		}

		internal double Rainfall(int cell)
		{
			return cluster.Rainfall[cell];
		}

		internal double Inflow(int cell)
		{
			return cluster.Inflow[cell];
		}

		internal double VolumeLastT(int cell)
		{
			return cluster.VolumeLastT[cell];
		}

		internal double Evaporation(int cell)
		{
			return cluster.Evaporation[cell];
		}

		internal double Volume(int cell)
		{
			return cluster.Cluster.Volume(cell, this);
		}

		/// <summary>
		/// Each volume comes from the cell's geometry at its current level; Engine uses these
		/// volumes as the next sub-step's starting volumes.
		/// </summary>
		internal double[] Volumes()
		{
			double[] result = new double[levels.Length];
			for (int c = 0; c < result.Length; c++)
			{
				result[c] = Volume(c);
			}
			return result;
		}

		internal double SurfaceArea(int cell)
		{
			return cluster.Cluster.SurfaceArea(cell, this);
		}

		internal double Conveyance(int cell)
		{
			return cluster.Cluster.Conveyance(cell, this);
		}

		internal double Outflow(int cell)
		{
			return cluster.Cluster.Outflow(cell, this);
		}

		internal double MassBalance(int cell)
		{
			return cluster.Cluster.MassBalance(cell, this);
		}

		/// <summary>
		/// Squaring makes residuals of either sign count, so Engine can test convergence against a
		/// single threshold.
		/// </summary>
		internal double SumOfSquaresMassBalance()
		{
			double sumOfSquares = 0;
			for (int cell = 0; cell < levels.Length; cell++)
			{
				double temp = MassBalance(cell);
				sumOfSquares += temp*temp;
			}
			return sumOfSquares;
		}

		internal double EstimateNewLevel(int cell)
		{
			return cluster.Cluster.EstimateNewLevel(cell, this);
		}

		/// <summary>
		/// Gives one cell's total signed residual across all sub-steps.
		/// </summary>
		internal static double SumMassBalance(List<SolutionCluster> list, int cell)
		{
			double sum = 0;
			foreach (SolutionCluster solnCluster in list)
			{
				sum += solnCluster.MassBalance(cell);
			}
			return sum;
		}

		/// <summary>
		/// Adds up each sub-step's Euclidean norm of residuals, that is, the square root of its sum
		/// of squares.
		/// </summary>
		internal static double SumMassBalance(List<SolutionCluster> list)
		{
			double sum = 0;
			foreach (SolutionCluster solnCluster in list)
			{
				sum += Math.Sqrt(solnCluster.SumOfSquaresMassBalance());
			}
			return sum;
		}

		internal static double SumConveyance(List<SolutionCluster> list, int cell)
		{
			double sum = 0;
			foreach (SolutionCluster solnCluster in list)
			{
				sum += solnCluster.Conveyance(cell);
			}
			return sum;
		}

		/// <summary>
		/// Takes the last element, which for an Engine.Solve result is the state at the end of the
		/// whole step; an empty list throws.
		/// </summary>
		internal static double FinalVolume(List<SolutionCluster> list, int cell)
		{
			return list[list.Count - 1].Volume(cell);
		}

		internal static string PrintHeader(int numberOfCells)
		{
			StringBuilder data = new StringBuilder();
			data.Append("delta t");
			data.Append(", ");
			for (int cell = 0; cell < numberOfCells; cell++)
			{
				data.Append(PrintCellHeader(cell));
			}
			return data.ToString();
		}

		/// <summary>
		/// Writes ten columns per cell, in the same order that PrintCell writes the values, so
		/// changing one requires the matching change in the other.
		/// </summary>
		internal static string PrintCellHeader(int cell)
		{
			StringBuilder data = new StringBuilder();
			data.Append("Level(" + cell + ")");
			data.Append(", ");
			data.Append("Volume(" + cell + ")");
			data.Append(", ");
			data.Append("SurfaceArea(" + cell + ")");
			data.Append(", ");
			data.Append("VolumeLastT(" + cell + ")");
			data.Append(", ");
			data.Append("Evaporation(" + cell + ")");
			data.Append(", ");
			data.Append("Rainfall(" + cell + ")");
			data.Append(", ");
			data.Append("Inflow(" + cell + ")");
			data.Append(", ");
			data.Append("Conveyance(" + cell + ")");
			data.Append(", ");
			data.Append("MassBalance(" + cell + ")");
			data.Append(", ");
			data.Append("Outflow(" + cell + ")");
			data.Append(", ");
			return data.ToString();
		}

		internal string PrintCell(int cell)
		{
			StringBuilder data = new StringBuilder();
			data.Append(Level(cell));
			data.Append(", ");
			data.Append(Volume(cell));
			data.Append(", ");
			data.Append(SurfaceArea(cell));
			data.Append(", ");
			data.Append(VolumeLastT(cell));
			data.Append(", ");
			data.Append(Evaporation(cell));
			data.Append(", ");
			data.Append(Rainfall(cell));
			data.Append(", ");
			data.Append(Inflow(cell));
			data.Append(", ");
			data.Append(Conveyance(cell));
			data.Append(", ");
			data.Append(MassBalance(cell));
			data.Append(", ");
			data.Append(Outflow(cell));
			data.Append(", ");
			return data.ToString();
		}

		/// <summary>
		/// Writes one row: DeltaT, then each cell's ten values, each followed by a comma and space,
		/// so every row ends with a trailing separator just as the header does.
		/// </summary>
		internal string Print()
		{
			StringBuilder data = new StringBuilder();
			data.Append(DeltaT());
			data.Append(", ");
			for (int cell = 0; cell < levels.Length; cell++)
			{
				data.Append(PrintCell(cell));
			}
			return data.ToString();
		}

		internal static string PrintList(List<SolutionCluster> list)
		{
			StringBuilder data = new StringBuilder();
			// The column count is taken from the first solution, so the list must be non-empty and
			// every solution should have the same number of cells.
			data.AppendLine(SolutionCluster.PrintHeader(list[0].levels.Length));
			foreach (SolutionCluster item in list)
			{
				data.AppendLine(item.Print());
			}
			return data.ToString();
		}
	}
}
