/*
 * Solves one time step of the cell cluster by fixed-point iteration. Each pass builds a
 * SolutionCluster from the current level guesses and scores it by the sum of squared mass-balance
 * residuals. If that score is not yet within precision, every guess is replaced by the explicit
 * level estimate. When adaptive and still unconverged, the step is split in half recursively, and
 * the sub-step solutions are returned in time order.
 */
using System;
using System.Collections.Generic;

namespace TIME.Wetlands.Solver
{
	internal class Engine
	{
		internal static SolutionCluster SolveForSingleTimeStep(TimeStepCluster problem, double[] initialGuesses,
			double maxIterations, double massBalancePrecision, bool printTrace = false)
		{
			// With adaptive left false, the returned list holds exactly one solution.
			return Solve(problem, initialGuesses, maxIterations, massBalancePrecision, printTrace)[0];
		}

		internal static List<SolutionCluster> Solve(TimeStepCluster problem, double[] initialGuesses, double maxIterations,
			double massBalancePrecision, bool printTrace = false, bool adaptive = false, string depth = "1",
			double minTimeStep = 0.00001)
		{
			List<SolutionCluster> returned = new List<SolutionCluster>();
			double[] guesses = new double[initialGuesses.Length];
			// The guesses are copied so the caller's array is not changed; the adaptive path below
			// reuses the untouched initialGuesses for the first half.
			Array.Copy(initialGuesses, guesses, initialGuesses.Length);
			int iterations = 0;
			bool finished = false;
			while (!finished)
			{
				iterations++;
				// The solution keeps a reference to guesses rather than a copy. The updates below
				// therefore change its levels as they go, so cells later in the loop are estimated
				// from earlier cells that have already been updated.
				SolutionCluster solution = new SolutionCluster(problem, guesses);
				double massBalance = solution.SumOfSquaresMassBalance();
				if (printTrace)
				{
					Console.WriteLine("iteration " + iterations + "\tthis solution =" + solution.PrintLevels() + " mass balance ="
					                  + massBalance);
				}
				if (massBalance < massBalancePrecision && massBalance > -massBalancePrecision)
				{
					finished = true;
					continue;
				}
				else if (iterations >= maxIterations)
				{
					finished = true;
					continue;
				}
				else
				{
					for (int cell = 0; cell < guesses.Length; cell++)
					{
						guesses[cell] = solution.EstimateNewLevel(cell);
					}
				}
			}

			SolutionCluster finalSolution = new SolutionCluster(problem, guesses);
			// Halving stops once DeltaT drops below twice minTimeStep. For example, DeltaT 1
			// splits into 0.5 and 0.5, labelled depth 1.1 and 1.2, and each half may split again
			// in the same way.
			if (finalSolution.SumOfSquaresMassBalance() > massBalancePrecision && adaptive && problem.DeltaT >= 2*minTimeStep)
			{
				double halfTimeStep = problem.DeltaT/2;
				if (printTrace)
				{
					Console.WriteLine(depth + "\t\thalving " + halfTimeStep);
				}
				TimeStepCluster firstHalf = new TimeStepCluster(problem.Cluster, problem.Evaporation, problem.Rainfall,
					problem.Inflow, problem.VolumeLastT, halfTimeStep);

				List<SolutionCluster> firstSolution = Solve(firstHalf, initialGuesses, maxIterations, massBalancePrecision, false,
					true, depth + ".1", minTimeStep);
				TimeStepCluster secondHalf = new TimeStepCluster(problem.Cluster, problem.Evaporation, problem.Rainfall,
					problem.Inflow, firstSolution[firstSolution.Count - 1].Volumes(), problem.DeltaT - halfTimeStep);

				List<SolutionCluster> secondSolution = Solve(secondHalf, firstSolution[firstSolution.Count - 1].Levels(),
					maxIterations, massBalancePrecision, false, true, depth + ".2", minTimeStep);
				returned.AddRange(firstSolution);
				returned.AddRange(secondSolution);
			}
			else
			{
				returned.Add(finalSolution);
			}
			return returned;
		}
	}
}
