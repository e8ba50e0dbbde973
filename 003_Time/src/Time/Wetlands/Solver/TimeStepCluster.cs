/*
 * Holds one time step's per-cell inputs for a ConstantCluster: rainfall, inflow, evaporation and
 * the previous volume, each an array indexed by cell, plus the step length and any cells held at a
 * fixed height. The first constructor sizes the arrays to the cluster's CellCount and fills them
 * with NaN, so cells never passed to AddCell stay marked as unset. The second constructor adopts
 * arrays supplied by the caller as they are.
 */
using System.Collections.Generic;
using TIME.Science.Hydrology;

namespace TIME.Wetlands.Solver
{
    internal class TimeStepCluster
    {
        #region properties

        internal double DeltaT { get; private set; }
        internal double[] Rainfall { get; private set; }
        internal double[] Inflow { get; private set; }
        internal double[] VolumeLastT { get; private set; }
        internal double[] Evaporation { get; private set; }
        internal ConstantCluster Cluster { get; private set; }
        #endregion

        #region methods

        /// <summary>
        /// Maps a cell index to a fixed height; FixCell uses Add, so fixing the same cell twice
        /// throws ArgumentException.
        /// </summary>
        internal Dictionary<int, double> FixedHeight = new Dictionary<int, double>();

        internal TimeStepCluster(ConstantCluster cluster, double deltaT)
        {
            Cluster = cluster;
            DeltaT = deltaT;
            Rainfall = new double[cluster.CellCount];
            for (int i = 0; i < Rainfall.Length; i++)
            {
                Rainfall[i] = double.NaN;
            }
            Inflow = new double[cluster.CellCount];
            for (int i = 0; i < Inflow.Length; i++)
            {
                Inflow[i] = double.NaN;
            }
            Evaporation = new double[cluster.CellCount];
            for (int i = 0; i < Evaporation.Length; i++)
            {
                Evaporation[i] = double.NaN;
            }
            VolumeLastT = new double[cluster.CellCount];
            for (int i = 0; i < VolumeLastT.Length; i++)
            {
                VolumeLastT[i] = double.NaN;
            }
        }

        /// <summary>
        /// cell must lie in 0..CellCount-1; any value left out defaults to 0, not NaN.
        /// </summary>
        internal void AddCell(int cell, double evaporation = 0, double rainfall = 0, double inflow = 0, double volumeLastT = 0)
        {
            Evaporation[cell] = evaporation;
            Rainfall[cell] = rainfall;
            Inflow[cell] = inflow;
            VolumeLastT[cell] = volumeLastT;
        }

        internal void FixCell(int cell, double height)
        {
            FixedHeight.Add(cell, height);
        }

        /// <summary>
        /// The array references are stored as given, so later writes by the caller show up here.
        /// </summary>
        internal TimeStepCluster(ConstantCluster cluster, double[] evaporation, double[] rainfall, double[] inflow, double[] volumeLastT, double deltaT)
        {
            DeltaT = deltaT;
            Rainfall = rainfall;
            Inflow = inflow;
            VolumeLastT = volumeLastT;
            Evaporation = evaporation;
            Cluster = cluster;
        }

        #endregion
    }
}
