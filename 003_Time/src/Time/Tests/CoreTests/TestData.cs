/*
 * NUnit tests of the Data types: itemwise arithmetic and extremes around -9999 entries, copying of
 * classified data, and observer notification of ResizeableData after binary serialisation and
 * while silenced.
 */
using System.Collections.Generic;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;

namespace TIME.Tests.CoreTests
{
    [TestFixture]
    public class TestData
    {
        private class Recorder : Observer
        {
            public List<Subject> updates = new List<Subject>();

            public void update(Subject s)
            {
                updates.Add(s);
            }
        }

        [Test]
        public void ArithmeticAndExtremesSkipMissingValues()
        {
            ArrayedData a = new ArrayedData(new double[] { 1, -9999, 3, 8 });
            ArrayedData b = new ArrayedData(new double[] { 10, 20, -9999, 2 });

            CollectionAssert.AreEqual(new double[] { 11, -9999, -9999, 10 }, (a + b).ToArray());
            // ItemwiseGreaterThan gives 1 where b exceeds a and 0 otherwise: 10 > 1 at index 0,
            // but 2 < 8 at index 3.
            CollectionAssert.AreEqual(new double[] { 1, -9999, -9999, 0 }, Data.ItemwiseGreaterThan(b, a).ToArray());
            CollectionAssert.AreEqual(new double[] { 2, -9999, 6, 16 }, (a * 2).ToArray());
            // Min, Max and NotNullCount pass over the -9999 entry: 1, 8, and three of four values.
            Assert.AreEqual(1, a.Min);
            Assert.AreEqual(8, a.Max);
            Assert.AreEqual(3, a.NotNullCount);
            a[0] = 20;
            Assert.AreEqual(20, a.Max, "a change clears the cached maximum");
            // Adding series of different lengths, four items and two, is expected to throw.
            Assert.Throws<System.ArgumentException>(delegate { Data d = a + new ArrayedData(new double[2]); });
        }

        [Test]
        public void CopyKeepsValuesAndCategories()
        {
            ArrayedData a = new ArrayedData(new double[3]);
            a.name = "soil";
            a.setObjectByIndex(0, "clay");
            a.setObjectByIndex(1, "sand");
            a.setObjectByIndex(2, "clay");

            // Setting objects makes the data classified, and equal objects get equal values: both
            // clay entries share one code, which differs from sand's.
            Assert.IsTrue(a.classified);
            Assert.AreEqual(a[0], a[2]);
            Assert.AreNotEqual(a[0], a[1]);
            Data copy = a.copy();
            Assert.IsTrue(copy.equalData(a));
            Assert.AreEqual("soil", copy.name);
            Assert.AreEqual("sand", copy.getObjectByIndex(1));
        }

        [Test]
        public void DeserialisedSubjectTakesObservers()
        {
            ResizeableData d = new ResizeableData();
            d.add(1);
            // The deserialised copy must still accept subscribers, and one add gives one update.
            ResizeableData copy = (ResizeableData)TIME.Tests.TestHelpers.SerialisationHelper.binarySerialiseThenDeserialise(d);
            Recorder r = new Recorder();
            copy.subscribe(r);
            copy.add(2);
            Assert.AreEqual(1, r.updates.Count);
            Assert.AreEqual(2, copy.itemCount());
        }

        [Test]
        public void SilencedSubjectNotifiesOnceWhenUnsilenced()
        {
            ResizeableData d = new ResizeableData();
            Recorder r = new Recorder();
            d.subscribe(r);
            // Subscribing the same recorder twice still gives a single notification per change.
            d.subscribe(r);
            d.add(1);
            Assert.AreEqual(1, r.updates.Count, "subscribed once, told once");

            d.silence = true;
            d.add(2);
            d.add(3);
            Assert.AreEqual(1, r.updates.Count);
            // Two adds while silenced send nothing; lifting the silence sends exactly one.
            d.silence = false;
            Assert.AreEqual(2, r.updates.Count);

            // After unsubscribing, adds still change the data but no longer notify.
            d.unsubscribe(r);
            d.add(4);
            Assert.AreEqual(2, r.updates.Count);
            Assert.AreEqual(4, d.itemCount());
        }
    }
}
