/*
 * Abstract NUnit base that runs one set of tests against any Data type whose subclass supplies two
 * instances through lhs and rhs. The tests cover geometry, blank data, uniform filling, index
 * round trips, addition and subtraction, the null value, copying, and the itemwise comparisons,
 * which return Data holding 1 where the test holds and 0 where it fails. Every test calls lhs()
 * and rhs() again after writing through them, so subclasses must keep the instances in fields and
 * return the same objects throughout a test. The per-test set-up in subclasses then rebuilds them.
 * setAll and checkAll walk every index from 0 to itemCount, so both operands must have matching
 * item counts.
 */
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests
{
    public abstract class GenericDataTests
    {
        /// <summary>
        /// Both operands must be comparable with each other, because the arithmetic and itemwise
        /// tests combine them item by item.
        /// </summary>
        protected abstract Data lhs();
        protected abstract Data rhs();

        [SetUp]
        protected virtual void SetUp()
        {
        }

        [TearDown]
        protected virtual void TearDown()
        {
        }

        [Test]
        public void testHaveDataAndGeometry()
        {
            checkData("lhs( )", lhs());
            checkData("rhs( )", rhs());
        }

        /// <summary>
        /// Fails with the given name in the message when the data or its geometry is missing.
        /// </summary>
        protected void checkData(string name, Data d)
        {
            Assert.IsNotNull(d, "have " + name);
            Assert.IsNotNull(d.geometry, name + " has geometry");
        }

        [Test]
        public void testBlankData()
        {
            // A blank is built from lhs's geometry and must be comparable with lhs, with every
            // item set to the blank's own NullValue.
            Data d = lhs().geometry.blankData();
            checkData("New Blank Data", d);
            Assert.IsTrue(lhs().comparable(d), "New data comparable");
            checkAll(d, d.NullValue);
        }

        [Test]
        public void testUniform()
        {
            // The second uniform call must overwrite the first, so every item ends at 0.
            lhs().uniform(1);
            checkAll(lhs(), 1);
            lhs().uniform(0);
            checkAll(lhs(), 0);
        }

        [Test]
        public void testRamp()
        {
           // Writing item i as i and reading all of them back shows each index has its own slot;
           // for a 365-step series the values run from 0 to 364.
           Data d = lhs();
           int c = d.itemCount();
            for (int i = 0; i < c; i++)
            {
                d[i] = (double)i;
            }
            for (int i = 0; i < c; i++)
            {
                Assert.AreEqual((double)i, d[i], "Value set");
            }

        }

        [Test]
        public void testAddition()
        {
            setAll(lhs(), 5);
            setAll(rhs(), 10);
            // The + operator yields a new Data, and 5 plus 10 must give 15 in every item.
            Data result = lhs() + rhs();
            checkAll(result, 15);
        }

        [Test]
        public virtual void testSubtraction()
        {
            // 1 minus 6 giving -5 checks that lhs is taken minus rhs and not the reverse; the
            // method is virtual so a subclass can replace it.
            setAll(lhs(), 1);
            setAll(rhs(), 6);
            Data result = lhs() - rhs();
            checkAll(result, -5);
        }

        [Test]
        public void testNull()
        {
           Data d = lhs();
            d.NullValue = -999;
           Assert.AreEqual(-999, d.NullValue, "Null set");

        }

        [Test]
        public void testCopy()
        {
           Data d1 = lhs();
            setAll(d1, 6);
           // d2 must match d1 item by item, and hold 6 in every item.
           Data d2 = d1.copy();
            Assert.IsTrue(d2.equalData(d1), "Objects equal after copy");
            checkAll(d2, 6);
            d1[0] = 5;
            Assert.AreEqual(5d, d1[0], "First element lhs() == 5");
           // This copy is taken after d1[0] changed, so it must carry the new value 5.
           Data d3 = d1.copy();
            Assert.AreEqual(5d, d3[0], "First element d2 == 5");
        }

        /// <summary>
        /// Writes val into each index from 0 to itemCount; with zero items nothing is written.
        /// </summary>
        protected void setAll(Data d, double val)
        {
            int i_count = d.itemCount();
            for (int i = 0; i < i_count; i++)
            {
                d[i] = val;
            }
        }

        /// <summary>
        /// Asserts each item equals val and names the failing index in the message; with zero items
        /// the check passes.
        /// </summary>
        protected void checkAll(Data d, double val)
        {
            int i_count = d.itemCount();
            for (int i = 0; i < i_count; i++)
            {
                Assert.AreEqual(val, d[i], "Cell " + i);
            }
        }

        /// <summary>
        /// The Slow category lets test runs filter these comparisons out by category.
        /// </summary>
        [Test]
        [Category("Slow")]
        public void testCellwiseEquality()
        {
            setAll(lhs(), 5);
            setAll(rhs(), 5);
            Data r = Data.ItemwiseEquals(lhs(), rhs());
            checkAll(r, 1);

            setAll(rhs(), 6);
            r = Data.ItemwiseEquals(lhs(), rhs());
            checkAll(r, 0);

            // The scalar overloads compare every item with one number: 5 equals 5 gives 1
            // everywhere and 10 gives 0.
            r = Data.ItemwiseEquals(lhs(), 5);
            checkAll(r, 1);

            r = Data.ItemwiseEquals(lhs(), 10);
            checkAll(r, 0);
        }

        [Test]
        public void testCellwiseInequality()
        {
            setAll(lhs(), 5);
            setAll(rhs(), 5);
            Data r = Data.ItemwiseNotEquals(lhs(), rhs());
            checkAll(r, 0);

            setAll(rhs(), 6);
            r = Data.ItemwiseNotEquals(lhs(), rhs());
            checkAll(r, 1);

            // Inequality is the exact opposite of the equality results, with 0 where values match
            // and 1 where they differ.
            r = Data.ItemwiseNotEquals(lhs(), 5);
            checkAll(r, 0);

            r = Data.ItemwiseNotEquals(lhs(), 10);
            checkAll(r, 1);
        }

        [Test]
        [Category("Slow")]
        public void testCellwiseGreaterThan()
        {
            setAll(lhs(), 5);
            setAll(rhs(), 5);
            Data r = Data.ItemwiseGreaterThan(lhs(), rhs());
            checkAll(r, 0);

            setAll(lhs(), 6);
            r = Data.ItemwiseGreaterThan(lhs(), rhs());
            checkAll(r, 1);

            setAll(lhs(), 5);
            r = Data.ItemwiseGreaterThan(lhs(), 5);
            checkAll(r, 0);

            r = Data.ItemwiseGreaterThan(lhs(), 4);
            checkAll(r, 1);

            // With the scalar first, the result is 10 > 5, which is 1, so operand order is kept.
            r = Data.ItemwiseGreaterThan(10, lhs());
            checkAll(r, 1);
        }

        [Test]
        [Category("Slow")]
        public void testCellwiseLessThan()
        {
            setAll(lhs(), 5);
            setAll(rhs(), 5);
            Data r = Data.ItemwiseLessThan(lhs(), rhs());
            checkAll(r, 0);

            setAll(rhs(), 6);
            r = Data.ItemwiseLessThan(lhs(), rhs());
            checkAll(r, 1);

            r = Data.ItemwiseLessThan(lhs(), 5);
            checkAll(r, 0);

            r = Data.ItemwiseLessThan(lhs(), 6);
            checkAll(r, 1);

            // With the scalar first, the result is 4 < 5, which is 1.
            r = Data.ItemwiseLessThan(4, lhs());
            checkAll(r, 1);
        }

        [Test]
        [Category("Slow")]
        public void testCellwiseGreaterThanOrEqual()
        {
            setAll(lhs(), 5);
            setAll(rhs(), 5);
            Data r = Data.ItemwiseGreaterThanOrEqual(lhs(), rhs());
            checkAll(r, 1);

            setAll(lhs(), 6);
            r = Data.ItemwiseGreaterThanOrEqual(lhs(), rhs());
            checkAll(r, 1);

            setAll(lhs(), 4);
            r = Data.ItemwiseGreaterThanOrEqual(lhs(), rhs());
            checkAll(r, 0);

            setAll(lhs(), 5);
            r = Data.ItemwiseGreaterThanOrEqual(lhs(), 5);
            checkAll(r, 1);

            r = Data.ItemwiseGreaterThanOrEqual(lhs(), 4);
            checkAll(r, 1);

            r = Data.ItemwiseGreaterThanOrEqual(lhs(), 6);
            checkAll(r, 0);

            // With the scalar first, the result is 10 >= 5, which is 1.
            r = Data.ItemwiseGreaterThanOrEqual(10, lhs());
            checkAll(r, 1);
        }

        [Test]
        [Category("Slow")]
        public void testCellwiseLessThanOrEqual()
        {
            setAll(lhs(), 5);
            setAll(rhs(), 5);
            Data r = Data.ItemwiseLessThanOrEqual(lhs(), rhs());
            checkAll(r, 1);

            setAll(lhs(), 6);
            r = Data.ItemwiseLessThanOrEqual(lhs(), rhs());
            checkAll(r, 0);

            setAll(lhs(), 4);
            r = Data.ItemwiseLessThanOrEqual(lhs(), rhs());
            checkAll(r, 1);

            setAll(lhs(), 5);
            r = Data.ItemwiseLessThanOrEqual(lhs(), 5);
            checkAll(r, 1);

            r = Data.ItemwiseLessThanOrEqual(lhs(), 4);
            checkAll(r, 0);

            r = Data.ItemwiseLessThanOrEqual(lhs(), 6);
            checkAll(r, 1);

            // With the scalar first, the result is 4 <= 5, which is 1.
            r = Data.ItemwiseLessThanOrEqual(4, lhs());
            checkAll(r, 1);


        }
    }
}
