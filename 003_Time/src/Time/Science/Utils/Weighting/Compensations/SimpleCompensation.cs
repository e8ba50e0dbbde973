using System;

namespace TIME.Science.Utils.Weighting.Compensations
{

	/// <summary>
	/// Simple basic distribution-based compensation routine.
	/// 
	/// The customised implementation, for bounded weights, uninterruptedly tries to compensate a given amount 
	/// for as many weights as possible. When a weight has reached a bound, it is removed from the distribution.
	/// As a result, it remains in a most delicate equilibrium: it can only work to the extent of satisfying these constraints, after which it breaks.
	/// It does not seek to maintain a given pattern of relationships across weights that fulfils some 'ideal' criteria.
	/// </summary>
	[Serializable]
	public class SimpleCompensation : Compensation
	{
		public SimpleCompensation(bool hasLowerBound, double lowerBound, bool hasUpperBound, double upperBound) : base(hasLowerBound, lowerBound, hasUpperBound, upperBound)
		{
		}
		
		public override bool compensate(ref double[] weights, bool[] modifiable, int indexChanged, double prevValue, double newValue)
		{
			if ((weights == null) || (modifiable == null) || (modifiable.Length != weights.Length) || (indexChanged >= weights.Length))
			{
				return false;
			}
			double maxCompensation = 0;
			double minCompensation = 0;
			int remainingWeights = numModifiable(modifiable, indexChanged, weights, ref minCompensation, ref maxCompensation);
			if (remainingWeights == 0)
			{
				return false;
			}
			
			if (minCompensation > Double.MinValue)
			{
				newValue = Math.Max(minCompensation, newValue);
			}
			if (maxCompensation < Double.MaxValue)
			{
				newValue = Math.Min(maxCompensation, newValue);
			}
			
			double delta = newValue - prevValue;
			double amount = -delta / remainingWeights;
			
			// If delta = 0, the value is unchanged, and we are done.
			if (delta == 0)
			{
				return true;
			}
			
			// Otherwise, we create back-up copies of the current values in case something goes wrong.
			double[] backup = new double[weights.Length];
			Array.Copy(weights, backup, weights.Length);
			
			// We use another sorted copy to perform our calculations
			double[] copy = new double[weights.Length];
			Array.Copy(weights, copy, weights.Length);
			
			// The compensation amount will be removed eqaully among the remaining weights. We need to remember which ones they were.
			int[] indices = null;
			sortWeights(ref copy, ref indices);
			bool error = false;
			for (int i = 0; i < copy.Length; i++)
			{
				if (indexChanged != indices[i])
				{
					if (modifiable[indices[i]])
					{
						remainingWeights--;

						copy[i] = compensate(copy[i], ref amount, remainingWeights, ref error);
						if (error)
						{
							newValue = newValue + amount;
							amount = 0;
							for(int j = 0; j < indices.Length; j++)
							{
								if(indexChanged == indices[j])
								{
									copy[j] = newValue;
									weights[indexChanged] = newValue;
								}
							}
						}
						else if (remainingWeights == 0)
						{
							amount = 0;
						}
					}
				}
				else
				{
					copy[i] = newValue;
				}
				weights[indices[i]] = copy[i];
			}
			if(Math.Abs(amount) > tolerance)
			{
				weights = backup;
				return false;
			}
			return true;
		}
		
		protected int numModifiable(bool[] modifiable, int indexChanged, double[] weights, ref double minValue, ref double maxValue)
		{
			minValue = 0;
			maxValue = 0;
			int result = 0;
			for (int i = 0; i < modifiable.Length; i++)
			{
				if (modifiable[i])
				{
					if (hasLowerBound)
					{
						maxValue = maxValue + (weights[i] - lowerBound);
					}
					if (hasUpperBound)
					{
						minValue = minValue + (weights[i] - upperBound);
					}
					if (i != indexChanged)
					{
						result++;
					}
				}
			}
			
			if (!hasLowerBound)
			{
				maxValue = Double.MaxValue;
			}
			else
			{
				maxValue = Math.Min(maxValue, upperBound);
			}
			if (!hasUpperBound)
			{
				minValue = Double.MinValue;
			}
			else
			{
				minValue = Math.Max(minValue, lowerBound);
			}
			return result;
		}
		
		
		protected void sortWeights(ref double[] weights, ref int[] indices)
		{
			indices = new int[weights.Length];
			for (int i = 0; i < weights.Length; i++)
			{
				indices[i] = i;
			}
			Array.Sort(weights, indices);
		}
		
		protected double compensate(double original, ref double amount, int remainingWeights, ref bool error)
		{
			error = false;
			double result = original + amount;
			if (amount == 0)
			{
				return original;
			}
			if (amount < 0)
			{
				if (hasLowerBound)
				{
					if (result < lowerBound - tolerance)
					{
						if (remainingWeights < 1)
						{
							result = lowerBound;
							double remained = result - original;
							amount = amount - remained;
							error = true;
						}
						else
						{
							// Compensate by subtraction of remaining amount
							amount = amount + (result - lowerBound) / remainingWeights;

							// Return result but pin to lower bound
							result = lowerBound;
						}
					}
					return result;
				}
				else
				{
					return result;
				}
			}
			else
			{
				if (hasUpperBound)
				{
					if (result > upperBound + tolerance)
					{
						if (remainingWeights < 1)
						{
							error = true;
							result = upperBound;
							double remained = result - original;
							amount = amount - remained;
						}
						else
						{
							// Compensate by subtraction of remaining amount
							amount = amount + (result - upperBound) / remainingWeights;
							
							// Return result but pin to upper bound
							result = upperBound;
						}
					}
					return result;
				}
				else
				{
					return result;
				}
			}
		}
	}
}
