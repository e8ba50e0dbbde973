/*
 * Holds the fixed description of a group of cells for one solve: per-cell geometry, an
 * EmptyReducedLevels offset, the conveyance links between cells, and per-cell outflow functions.
 * SolutionCluster passes itself into these methods. They read its trial levels, turn them into
 * volumes, surface areas and flows, and combine those into either a per-cell mass-balance residual
 * or an explicit estimate of the next level. Links and outflows should be added before solving,
 * because every query reads the lists as they stand at that moment.
 */
using System.Collections.Generic;
using TIME.Science.Mathematics.Functions;

namespace TIME.Wetlands.Solver
{
	internal class ConstantCluster
	{
		internal readonly double[] EmptyReducedLevels;
		private readonly ICellGeometry[] geometry;
		/// <summary>
		/// There is one list per cell, and each link is stored in the lists of both its endpoints,
		/// so either cell can include that link's flow in its own sum.
		/// </summary>
		private List<Conveyance>[] links;
		private List<LinearPerPartFunction>[] outflows;

		internal ConstantCluster(ICellGeometry[] geometries, double[] emptyReducedLevels)
		{
			geometry = geometries;
			EmptyReducedLevels = emptyReducedLevels;
			links = new List<Conveyance>[geometries.Length];
			for (int c = 0; c < links.Length; c++)
			{
				links[c] = new List<Conveyance>();
			}
			outflows = new List<LinearPerPartFunction>[geometries.Length];
			for (int c = 0; c < outflows.Length; c++)
			{
				outflows[c] = new List<LinearPerPartFunction>();
			}
		}

		internal int CellCount
		{
			get { return geometry.Length; }
		}

		internal void AddConveyanceLink(int cell1, int cell2, LinearPerPartFunction relationship, bool leftToRightFlow = true,
			bool rightToLeftFlow = true)
		{
			Conveyance c;
			// Links made through this overload always use a 0.5 weighting, so the conveyance
			// function is evaluated at the mean of the two reduced levels.
			c = new Conveyance(cell1, cell2, relationship, 0.5, leftToRightFlow, rightToLeftFlow);

			AddConveyanceLink(c);
		}

		private void AddConveyanceLink(Conveyance conveyance)
		{
			links[conveyance.Left].Add(conveyance);
			links[conveyance.Right].Add(conveyance);
		}

		internal void AddOutflow(int cell, LinearPerPartFunction relationship)
		{
			outflows[cell].Add(relationship);
		}

		internal double ReducedLevel(int cell, SolutionCluster solution)
		{
			// A level is measured from the cell's own empty offset. Adding the offset puts every
			// cell on a common datum, so levels in different cells can be compared when computing
			// conveyance.
			return EmptyReducedLevels[cell] + solution.Level(cell);
		}

		internal double Level(int cell, SolutionCluster solution)
		{
			return solution.Level(cell);
		}

		internal double Volume(int cell, SolutionCluster solution)
		{
			return geometry[cell].volumeForHeight(solution.Level(cell));
		}

		internal double SurfaceArea(int cell, SolutionCluster solution)
		{
			return geometry[cell].surfaceAreaForHeight(solution.Level(cell));
		}

		internal double Conveyance(int cell, SolutionCluster solution)
		{
			double flow = 0;
			// GetFlowFrom is positive when water leaves this cell through the link, so the sum is
			// the cell's net loss to its neighbours.
			foreach (Conveyance flowLink in links[cell])
			{
				flow += flowLink.GetFlowFrom(solution, cell);
			}
			return flow;
		}

		internal double Outflow(int cell, SolutionCluster solution)
		{
			double flow = 0;
			foreach (LinearPerPartFunction outflow in outflows[cell])
			{
				flow += outflow.f(solution.Level(cell));
			}
			return flow;
		}

		internal double MassBalance(int cell, SolutionCluster solution)
		{
			double v0 = solution.VolumeLastT(cell);
			double v = solution.Volume(cell);
			double inflow = solution.Inflow(cell)*solution.DeltaT();
			double surfaceArea = solution.SurfaceArea(cell);
			double precip = surfaceArea*(solution.Rainfall(cell) - solution.Evaporation(cell))*solution.DeltaT();
			double conveyance = solution.Conveyance(cell)*solution.DeltaT();
			double outflow = solution.Outflow(cell)*solution.DeltaT();
			// The residual equals the volume that EstimateNewLevel would compute before clamping,
			// minus the volume at the trial level. A value of zero means the trial level agrees
			// with the fluxes it produces.
			double massBalance = v0 - v + inflow + precip - conveyance - outflow;
			return massBalance;
		}

		internal double EstimateNewLevel(int cell, SolutionCluster solution)
		{
			// Fixed cells keep their current level, so SolutionCluster's fixed-height check still
			// passes when the next iteration builds a new solution.
			if (solution.IsFixed(cell))
			{
				return solution.Level(cell);
			}
			double v0 = solution.VolumeLastT(cell);
			double inflow = solution.Inflow(cell)*solution.DeltaT();
			double surfaceArea = solution.SurfaceArea(cell);
			double precip = surfaceArea*(solution.Rainfall(cell) - solution.Evaporation(cell))*solution.DeltaT();
			double conveyance = solution.Conveyance(cell)*solution.DeltaT();
			double outflow = solution.Outflow(cell)*solution.DeltaT();
			double newV = (v0 + inflow + precip - conveyance - outflow);
			// Losses can exceed storage within one step; clamping keeps heightForVolume from being
			// given a negative volume.
			if (newV < 0)
			{
				newV = 0;
			}
			return geometry[cell].heightForVolume(newV);
		}
	}
}
