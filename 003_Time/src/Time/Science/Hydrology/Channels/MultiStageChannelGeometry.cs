using System;
using System.Collections;
using TIME.Science.Mathematics;

namespace TIME.Science.Hydrology.Channels
{
	/// <summary>
	/// Implementation of a channel cross section that lets you specify the height, base width, and slope of
	/// of a number of trapezoidal stages, where the width and slope at the stages/trapezoids may differ. Similar to its
	/// predecessor EMSS Channel. Stacking stages using this geometry implementation allow you, assuming the Isolated method
	/// of computing discharge, to specify as complicated of a hypothetical channel as you want, only the rise over run (slope)
	/// is used for any stage to compute area, and wettedPerimeter (2x the slope length),
	/// yet the width displayed in cross-sections and wettedWidth() at a stage is the proper width at that stage. 
	/// 
	/// Only works with the Isolated method of computing discharge (default).
	/// </summary>
	[Serializable]
    public class MultiStageChannelGeometry : ChannelGeometry
    {
        private readonly ArrayList _entries;
        public int count => _entries.Count;

        public MultiStageChannelGeometry()
        {
            _entries = new ArrayList();
        }

        public override ChannelGeometry deepCopy()
        {
            MultiStageChannelGeometry g = new MultiStageChannelGeometry();
            g.manningsN = manningsN;
            g.slope = slope;
            int n = count;
            for (int i = 0; i < n; i++)
                g.add(stage(i).clone());
            return g;
        }

        public override double wettedPerimeter(double flowDepth)
        {
            double result = 0;
            double h;

            int maxStage = stageIndex(flowDepth);
            result += baseWidth(0);

            for (int i = 0; i < maxStage; i++)
            {
                h = filledHeightForStage(i, flowDepth);
                result += jumpWidthAboveStage(i);
                result += 2*wettedSlopeLength(i, h);
            }
            
            h = filledHeightForStage(maxStage, flowDepth);
            result += 2 * wettedSlopeLength(maxStage, h);
            return result;
        }

        public override double area(double flowDepth)
        {
            double result = 0;
            int finalStage = stageIndex(flowDepth);
            
            for (int i = 0; i <= finalStage; i++)
                result += area(i, flowDepth);
            return result;
        }

		/// <summary>
		/// Uses isolated method of discharge which can be erroneous without additional offline computation for the separate areas within
		/// the cross section.
		/// </summary>
		public override double discharge(double flowDepth)
        {
            double result = 0;
            int maxStage = stageIndex(flowDepth);

            for (int i = 0; i <= maxStage; i++)
            {
                double ar = area(i, flowDepth);
                double wp = wettedPerimeter(i, flowDepth);
                result += Hydrodynamics.manningsPartial(manningsN, ar, wp);
            }

            return result * Math.Sqrt(slope);
        }

        public override double wettedWidth(double flowDepth)
        {
            StageChannelGeometryEntry stage = this.stage(flowDepth);
            double fillDepth = flowDepth - stage.height;

            return stage.wettedWidth(fillDepth);
        }

        public double hydraulicRadius(double flowDepth)
        {
            double a = area(flowDepth);
            double wp = wettedPerimeter(flowDepth);

            return wp == 0 ? 0 : a / wp;
        }
        
        /// <summary>
        /// Estimates the difference in water surface width when transitioning from the super-stage filled level of the stage
        /// at position "index" to the next highest stage above this stage. This width is an approximation and is only
        /// important in numerical schemes based on the isolation method of computing discharge. For testing, make sure
        /// this is always zero for stage configurations to guarantee that a single element stage configuration is equivalent
        /// to an EMSS Channel.
        /// </summary>
        /// <param name="index">Specifies the stage. This method cannot be found when dealing with the supper stage of a configuration, thus
        /// index must be a valid index into the stage configurations entries that is not the last index.</param>
        protected double jumpWidthAboveStage(int index)
        {
            if (index < 0 || index == count - 1)
                throw new ArgumentException("invalid index for specified stage to find out jump in water level surface width", nameof(index));
            
            StageChannelGeometryEntry stage = this.stage(index);
            StageChannelGeometryEntry nextStage = this.stage(index+1);
            
            return nextStage.baseWidth - stage.wettedWidth(nextStage.height - stage.height);
        }

		public void add(StageChannelGeometryEntry entry)
		{
			_entries.Add(entry);
		    this.sort();
		}

		public void add(double baseStageHeight, double baseWidth, double slope)
		{
			add(new StageChannelGeometryEntry(baseStageHeight, baseWidth, slope));
		}

		public void Clear()
		{
			_entries.Clear();
		}

        public void sort()
        {
            _entries.Sort();
        }

        /// <summary>
        /// Just the height times the square root of (1 + m^2) for a trapezoidal shape with fixed slope.
        /// </summary>
        /// <param name="heightInThatStage">If the flowDepth = j and this entries height = k, then
        /// this should be filledHeightForStage(index, j)</param>
        protected double wettedSlopeLength(int index, double heightInThatStage)
        {
            double m = stage(index).slope;
            return heightInThatStage * Math.Sqrt(1 + m * m);
        }
        
		/// <summary>
		/// Returns the height of the flow above the base of the given stage index. The width and slope of the given stage is determined by this
		/// index, but given such, this determines in which stage the flow depth is in.
		/// 
		/// For intermediate stages, the height is capped at the height of the next stage entry.
		/// </summary>
		public double filledHeightForStage(int index, double flowDepth)
		{
			StageChannelGeometryEntry thisStage = stage(index);
			double eh = flowDepth - thisStage.height;

			if (index == count - 1)
				return eh;

			StageChannelGeometryEntry nextStage = stage(index + 1);
			return Math.Min(nextStage.height - thisStage.height, eh);
		}

		public double baseWidth(int index)
		{
			return stage(index).baseWidth;
		}

		/// <summary>
		/// Returns stage entry corresponding to a stage index
		/// </summary>
		public StageChannelGeometryEntry stage(int index)
		{
			return (StageChannelGeometryEntry) _entries[index];
		}

		public StageChannelGeometryEntry stage(double flowDepth)
		{
			int index = stageIndex(flowDepth);
			return (StageChannelGeometryEntry) _entries[index];
		}
		
		/// <summary>
		/// Given a height, determines which stage configuration this height applies to.
		/// </summary>
		public int stageIndex(double flowDepth)
		{
			for (int i = 1; i < count; i++)
			{
				StageChannelGeometryEntry stage = this.stage(i);
				if (stage.height >= flowDepth)
					return i - 1;
			}
		    return count - 1;
		}
		
		/// <summary>
		/// Only works with the isolation method for discharge. Computes area at a stage taking into account only the slope of that stage entry.
		/// </summary>
		public double area(int stageIndex, double flowDepth)
		{
			double eh = filledHeightForStage(stageIndex, flowDepth);
			double wb = baseWidth(stageIndex);
			double m = slopeForStage(stageIndex);

			return eh * (m * eh + wb);
		}
		
		public double slopeForStage(int index)
		{
			return stage(index).slope;
		}

		public double wettedPerimeter(int stageIndex, double flowDepth)
		{
			double eh = filledHeightForStage(stageIndex, flowDepth);

			double wp = 0;
			if (stageIndex == 0)
			{
				wp += baseWidth(0);
			}
			else
			{
				wp += jumpWidthAboveStage(stageIndex - 1);
			}

			wp += 2 * wettedSlopeLength(stageIndex, eh);
			return wp;
		}
	}
}
