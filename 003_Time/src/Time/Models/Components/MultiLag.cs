/*
 * Delays flow by parking set percentages of each input in buckets released a fixed number of steps
 * later; any share no schema step claims passes straight through. The queue holds one bucket per
 * step offset from 0 to the schema's largest step, the head being due now. Each run fills matching
 * buckets, releases the head's volume, moves every bucket one step closer, then retires the head
 * and appends a fresh bucket at the largest step. runTimeStep feeds inFlux through run into
 * outFlux.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TIME.Core;
namespace TIME.Models.Components
{
    
    /// <summary>
    /// LagSchema implements the flux movement of water accross buckets
    /// </summary>
    public class MultiLag : Model, ILagFlux
    {

        public MultiLag(LagSchema Schema)
        {
            _schema = Schema;
            // CheckPercent accepts totals strictly between -1 and 101.
            if (!_schema.CheckPercent()) { throw new Exception("LagSchema total percentage not between 0 and 100"); }
            // Sized from LargestStep at construction; an empty schema gives one step-0 bucket, and
            // run then returns its input unchanged.
            _bucketQueue = new Queue(_schema.LargestStep()+1);
            for (int i = 0; i < _schema.LargestStep() + 1; i++)
            {
                Bucket aBucket = new Bucket(i);
                _bucketQueue.Enqueue(aBucket);
            }
        }
        public double inFlux;
        public double outFlux;
        private readonly LagSchema _schema;

        public LagSchema Schema
        {
            get 
            { 
                return _schema; 
            }
        }

        public override void runTimeStep()
        {
            outFlux = run(inFlux);
        }
        #region ILagFlux Members
        public double run(double inputFlow)
        {
            double remainingFlux = inputFlow;

            foreach (Bucket fb in _bucketQueue)
            {
                if (_schema.hasStep(fb.Step))
                {
                    // Example: schema {0: 20, 2: 50}, input 10: the step-0 bucket takes 2, the
                    // step-2 bucket 5, remainingFlux is 3; run returns 2 + 3 = 5 now and the 5 two
                    // calls later.
                    double FluxTaken = _schema[fb.Step] / 100 * inputFlow;
                    fb.AddToStore(FluxTaken);
                    remainingFlux = remainingFlux - FluxTaken;
                }
            }
            // Read before the decrement, so a share placed at step 0 in this call is released in
            // the same call.
            Bucket fb1 = (Bucket)_bucketQueue.Peek(); // where the extracted lagged flux comes from
            double contribution = fb1.StoreVolume;

            foreach (Bucket fb2 in _bucketQueue)
            {
                fb2.DeIncrementStep();
            }
            Bucket fb3 = (Bucket)_bucketQueue.Peek(); // where the extracted lagged flux comes from
            // The head now sits at -1, so it is dropped and a bucket at the largest step restores
            // the 0..largest sequence.
            if (fb3.Step < 0) 
            {
                Bucket addBucket = new Bucket(_schema.LargestStep());
                _bucketQueue.Enqueue(addBucket);
                _bucketQueue.Dequeue();
            }
            return contribution + remainingFlux; 
        }

        /// <summary>
        /// The released head has already been dequeued, so this sums only volume still waiting.
        /// </summary>
        public double store
        {
            get 
            {
                double total = 0.0;
                foreach (Bucket fb in _bucketQueue)
                {
                    total += fb.StoreVolume;
                }
                return total;
            }
        }
        #endregion
        private readonly Queue _bucketQueue;
    }

    public class Bucket
    {
        private double _storeVolume;
        private int _step;
        public Bucket(int StartStep)
        {
            _step = StartStep;
        }

        public double StoreVolume
        {
            get
            {
                return _storeVolume;
            }
        }

        public int Step
        {
            get
            {
                return _step;
            }
        }

        /// <summary>
        /// Steps only count down; MultiLag retires a bucket once its step drops below zero.
        /// </summary>
        public void DeIncrementStep()
        {
            _step--;
        }

        public void AddToStore(double fluxValue)
        {
            _storeVolume += fluxValue;
        }

        public void RemoveFromStore(double fluxValue)
        {
            _storeVolume -= fluxValue;
        }
    }
}
