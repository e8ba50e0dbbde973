/*
 * Checks two ordered key/value trees against fixed five-key scripts and an exhaustive stress run.
 * One is the double-specialised RedBlackLeftLeaningDoubleTree, whose indexer yields NaN and whose
 * Bounds yields nullable pairs for missing keys. The other is the generic RedBlackLeftLeaningTree,
 * whose Get and Bounds fall back to default values. Each scripted test builds its own tree,
 * mutates it through Add and Remove, and asserts results after every step. The nested Permutations
 * helper feeds every ordering of ten keys into one long-lived tree that alternately fills and
 * empties.
 */
using System;
using System.Collections.Generic;

using NUnit.Framework;
using TIME.DataTypes;
using TIME.Science.Mathematics.Functions;
using TIME.Science.Algebra;

namespace TIME.Tests.ZZZ_DataTypesTests
{
    /// <summary>
    /// The fixture holds only independent test methods and one nested helper. It has no fields and
    /// no setup methods, so every test constructs the trees it uses and nothing carries over from
    /// one test to another. Two tests carry the Slow category, which lets a runner exclude them
    /// with a category filter; the rest use small fixed data and finish quickly.
    /// </summary>
    [TestFixture]
    public class TestRedBlackTrees
    {
        public void testRedBlackTree()
        {

        }

        /// <summary>
        /// Generic helper that enumerates orderings of an array, used only by the ten-key stress
        /// test below. It holds no state, and every call allocates fresh arrays except in the
        /// single-element case, which hands back the array it was given.
        /// </summary>
        static class Permutations<T>
        {
            /// <summary>
            /// Builds every ordering recursively: each element in turn becomes the head, and the
            /// orderings of the remaining elements are appended after it. For distinct elements in
            /// ascending order the output is in lexicographic order, because heads are taken left
            /// to right and each block of tails is already ordered. Equal elements are not merged,
            /// so duplicates yield repeated orderings. Input {a,b,c} yields abc, acb, bac, bca,
            /// cab, cba.
            /// </summary>
            public static T[][] Permute(T[] source)
            {
                // An empty source produces an array with no orderings at all rather than one empty
                // ordering, so a caller looping over the result does nothing. Recursion from a
                // longer input never reaches this branch, because it stops at length one.
                if (source.Length == 0)
                {
                    return new T[0][];
                }

                // Base case of the recursion. The single ordering is the source array itself, not
                // a copy, so at deeper levels this is the freshly built tail array. The caller
                // only reads from it, copying its one element into newPerm.
                if (source.Length == 1)
                {
                    return new T[][] { source };
                }

                // One slot for each ordering of the whole source, sized by
                // BasicAlgorithms.factorialInt of the length. The loop below fills source.Length
                // blocks of tailPermutations.Length slots each, so this size must equal n times
                // the number of tail orderings. For n = 10 that is 3,628,800 arrays.
                T[][] result = new T[BasicAlgorithms.factorialInt(source.Length)][];

                // Each pass fixes source[i] as the first element and produces every ordering that
                // starts with it. Pass i owns the contiguous block of result slots that begins at
                // i times the number of tail orderings.
                for (int i = 0; i < source.Length; i++)
                {
                    T head = source[i];
                    T[] tail = new T[source.Length - 1];
                    // The tail is the source with position i removed. The first copy moves the i
                    // elements before that position, and the second moves the length - i - 1
                    // elements after it down by one. For length 4 and i = 1, element 0 goes to
                    // tail[0] and elements 2 and 3 go to tail[1] and tail[2]. When i is 0 the
                    // first copy moves nothing, and when i is the last index the second copy moves
                    // nothing.
                    Array.Copy(source, 0, tail, 0, i);
                    Array.Copy(source, i + 1, tail, i, source.Length - i - 1);

                    // Recursion depth equals the source length, shrinking by one each level until
                    // the single-element base case. Every level recomputes the tail orderings
                    // separately for each head, so total work and allocation grow with the
                    // factorial of the length.
                    T[][] tailPermutations = Permute(tail);
                    for (int j = 0; j < tailPermutations.Length; j++)
                    {
                        T[] tailPermutation = tailPermutations[j];
                        // Each ordering gets its own new array, with the head at index 0 and the
                        // tail ordering copied in from index 1. Because no two entries of result
                        // share an array, a caller can keep or modify one ordering without
                        // touching the others.
                        T[] newPerm = new T[source.Length];
                        newPerm[0] = head;
                        Array.Copy(tailPermutation, 0, newPerm, 1, tailPermutation.Length);
                        // The slot index is the block start plus the position within the block.
                        // With three elements each block holds 2 tail orderings, so head index 2
                        // with tail ordering 1 lands in slot 2 * 2 + 1 = 5, the last slot. Across
                        // all i and j every slot of result is written exactly once.
                        result[i * tailPermutations.Length + j] = newPerm;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// A benchmark rather than a check: it times one million evaluations of a piecewise-linear
        /// function at thirteen probe points and prints each duration. There is no assertion, so
        /// the test passes unless f throws. The Slow category keeps it out of quick runs.
        /// </summary>
        [Test, Category("Slow")]
        public void testRedBlackLeftLeaningDoubleF()
        {
            // Six points, (0,0) through (5,5), lie on the identity line. If f interpolates
            // linearly between neighbouring points, every printed result from 0 to 5 equals its
            // probe value, which makes a wrong segment easy to spot in the output.
            LinearPerPartFunction lppfOriginal = new LinearPerPartFunction();
            lppfOriginal.Add(0, 0);
            lppfOriginal.Add(1, 1);
            lppfOriginal.Add(2, 2);
            lppfOriginal.Add(3, 3);
            lppfOriginal.Add(4, 4);
            lppfOriginal.Add(5, 5);

            // Thirteen probes run from -0.5 to 5.5 in steps of 0.5. They cover a point below the
            // first breakpoint, every breakpoint, every midpoint and a point beyond the last. The
            // results at -0.5 and 5.5 show whatever f does outside its defined points.
            for (int x = 0; x < 13; x++)
            {
                // The subtraction happens in int before the conversion, so x = 0 gives -1 and d =
                // -0.5, and x = 12 gives 11 and d = 5.5. Dividing by 2.0 keeps the half steps that
                // integer division would drop.
                double d = Convert.ToDouble(x - 1) / 2.0;
                // DateTime.Now is wall-clock time with limited resolution, so each measured span
                // also includes any other activity on the machine. The numbers are only read by
                // eye and are never compared by the test.
                DateTime start = DateTime.Now;
                double res = 0;
                // Calls f a million times with the same argument, and res keeps only the last
                // result. That result is printed so the value at d can be read next to its timing.
                // Because the argument never changes, this measures the lookup at one fixed
                // position, not across a spread of inputs.
                for (int i = 0; i < 1000000; i++)
                {
                    res = lppfOriginal.f(d);
                }
                DateTime end = DateTime.Now;
                TimeSpan time = end - start;
                // String concatenation formats d and res with the current culture, so the decimal
                // separators in the output depend on the machine's settings.
                Console.WriteLine("Lookup of value: " + d + " took: " + time + " result: " + res);
            }
        }


        /// <summary>
        /// Checks the neighbouring-key lookup of the double-specialised tree at the half-way point
        /// between each pair of keys and just outside both ends. Every probe lies strictly between
        /// keys, so a probe equal to a stored key is not exercised here. Every call uses the
        /// stationary direction.
        /// </summary>
        [Test]
        public void testRedBlackLeftLeaningDoubleTreeBounds()
        {
            RedBlackLeftLeaningDoubleTree tree = new RedBlackLeftLeaningDoubleTree();
            // Each value is its key plus one, so a Bounds result that pairs a key with the wrong
            // node's value fails the value assertion even when the key is right.
            tree.Add(0.0, 1);
            tree.Add(1.0, 2);
            tree.Add(2.0, 3);
            tree.Add(3.0, 4);
            tree.Add(4.0, 5);
            // The nullable key and value let Bounds report a missing side: default(double?) is
            // null, which is what the out-of-range probes expect. The same two variables receive
            // the output of every Bounds call below.
            KeyValuePair<double?, double?> low, high;

            // -0.5 lies below the smallest key, so there is no lower neighbour: both parts of low
            // must be null, while high is the first entry, key 0 with value 1. NUnit compares the
            // int expectations numerically with the nullable double results.
            tree.Bounds(-0.5, InterpolatedFunction.EquationDirection.stationary, out low, out high);
            Assert.AreEqual(default(double?), low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(default(double?), low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(0, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(1, high.Value, "RedBlackTree Contains failed.");

            // 0.5 sits between keys 0 and 1, so low is (0, 1) and high is (1, 2). Low is the
            // largest key below the probe and high is the smallest key above it.
            tree.Bounds(0.5, InterpolatedFunction.EquationDirection.stationary, out low, out high);
            Assert.AreEqual(0, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(1, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(1, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(2, high.Value, "RedBlackTree Contains failed.");

            // 1.5 moves both neighbours up one key, to (1, 2) and (2, 3). Together with the other
            // probes this walks the whole key range, so each adjacent pair of entries is checked
            // once as a bracket.
            tree.Bounds(1.5, InterpolatedFunction.EquationDirection.stationary, out low, out high);
            Assert.AreEqual(1, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(2, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(2, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(3, high.Value, "RedBlackTree Contains failed.");

            // 2.5 brackets the middle of the five keys, with (2, 3) below and (3, 4) above.
            tree.Bounds(2.5, InterpolatedFunction.EquationDirection.stationary, out low, out high);
            Assert.AreEqual(2, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(3, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(3, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(4, high.Value, "RedBlackTree Contains failed.");

            // 3.5 brackets the last interior pair, (3, 4) below and (4, 5) above. The next probe
            // goes past the largest key.
            tree.Bounds(3.5, InterpolatedFunction.EquationDirection.stationary, out low, out high);
            Assert.AreEqual(3, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(4, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(4, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(5, high.Value, "RedBlackTree Contains failed.");

            // 4.5 exceeds the largest key, mirroring the -0.5 case. Low is the last entry (4, 5),
            // and both parts of high must be null, which is how a caller detects that the probe
            // lies beyond the end.
            tree.Bounds(4.5, InterpolatedFunction.EquationDirection.stationary, out low, out high);
            Assert.AreEqual(4, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(5, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(default(double?), high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(default(double?), high.Value, "RedBlackTree Contains failed.");
        }

        /// <summary>
        /// Scripted membership test for the double-specialised tree. The removal sequence 0, 4, 2,
        /// 1, 3 (smallest, largest, middle, then the two survivors) runs on trees filled in
        /// ascending, descending and mixed order. After every step all five keys and twelve non-key
        /// probes are checked, so any key that is lost, kept after removal or falsely matched shows
        /// up immediately.
        /// </summary>
        [Test]
        public void testRedBlackLeftLeaningDoubleTreeInsertRemove()
        {
            RedBlackLeftLeaningDoubleTree tree = new RedBlackLeftLeaningDoubleTree();
            // Values are all 0.0 because only membership matters here. In ascending insertion each
            // new key is larger than every key already present, so each one lands at the far right
            // end of the key order.
            tree.Add(0.0, 0.0);
            tree.Add(1.0, 0.0);
            tree.Add(2.0, 0.0);
            tree.Add(3.0, 0.0);
            tree.Add(4.0, 0.0);
            // Every inserted key must be found. The keys are whole numbers, which doubles store
            // exactly, so exact comparison finds them.
            Assert.AreEqual(true, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            // Double.MinValue is the most negative finite double, not the smallest positive one,
            // so this probes far below the key range.
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            // NaN compares as neither less than, greater than nor equal to any key, so it must be
            // reported absent whichever branch a search takes.
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            // Double.Epsilon is the smallest positive double, a hair above key 0. Reporting it
            // absent shows that lookup uses exact equality rather than any tolerance.
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            // The half-way probes from -0.5 to 4.5 fall below, between and above the stored keys,
            // one in each gap. A search that stopped at a neighbouring node instead of requiring
            // an exact match would be caught here.
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            // The remaining probes are the largest finite double and both infinities. These still
            // order correctly against finite keys and must not match any of them.
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // The int literal converts implicitly to 0.0. This removes the smallest key, and the
            // checks that follow confirm that only key 0 disappeared while the other four still
            // resolve.
            tree.Remove(0);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Removes the largest key, leaving 1, 2 and 3. Only key 4 changes from present to
            // absent in the checks below.
            tree.Remove(4);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Removes key 2, which now has stored keys on both sides, leaving 1 and 3.
            tree.Remove(2);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Removes key 1, leaving a single-entry tree that holds only 3.
            tree.Remove(1);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Removes the last key, so the tree is empty and every probe, including the former
            // keys, must report absent. Contains on an empty tree must return false rather than
            // fail.
            tree.Remove(3);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");


            // Refills the same instance after it was emptied. This checks that a tree whose
            // entries were all removed accepts new keys and finds them again.
            tree.Add(0.0, 0.0);
            tree.Add(1.0, 0.0);
            tree.Add(2.0, 0.0);
            tree.Add(3.0, 0.0);
            tree.Add(4.0, 0.0);
            Assert.AreEqual(true, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Second pass on a new instance, with keys inserted in descending order. Each new key
            // is smaller than all existing ones and lands at the far left of the key order, the
            // mirror image of the ascending pass.
            tree = new RedBlackLeftLeaningDoubleTree();
            tree.Add(4.0, 0.0);
            tree.Add(3.0, 0.0);
            tree.Add(2.0, 0.0);
            tree.Add(1.0, 0.0);
            tree.Add(0.0, 0.0);
            Assert.AreEqual(true, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Uses the same removal order as the first pass. It starts with 0, which is now the
            // last key inserted, then removes 4, 2, 1 and 3, so the removals run against a tree
            // built the other way round.
            tree.Remove(0);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(4);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(2);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(1);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(3);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Third pass, with the interleaved insertion order 4, 0, 2, 1, 3. After the two
            // extremes, each new key falls between existing keys, so insertions land inside the
            // key range rather than at either end.
            tree = new RedBlackLeftLeaningDoubleTree();
            tree.Add(4.0, 0.0);
            tree.Add(0.0, 0.0);
            tree.Add(2.0, 0.0);
            tree.Add(1.0, 0.0);
            tree.Add(3.0, 0.0);
            Assert.AreEqual(true, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Removal again starts with 0 and 4, which here are the second and first keys
            // inserted.
            tree.Remove(0);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(4);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(2);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(1);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(3);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");
        }

        /// <summary>
        /// Exhaustive stress test: every ordering of the keys 0 through 9 is used alternately as an
        /// insertion order and a removal order on one shared tree. Check runs after every single
        /// mutation. The test throws exceptions instead of using assertions, and any exception
        /// fails it. It is marked Slow because it performs 36,288,000 mutations, each followed by a
        /// Check call.
        /// </summary>
        [Test, Category("Slow")]
        public void testRedBlackLeftLeaningDoubleTreeRandomRemove()
        {
            // The number of orderings grows as the factorial of size: 10 gives 3,628,800
            // orderings, all held in memory at once. That is 290,304,000 bytes of doubles before
            // any per-array overhead, so raising size quickly exhausts memory.
            int size = 10;
            double[] sorted = new double[size];
            for (int i=0; i<size; i++)
            {
                // The keys are the whole numbers 0 to size - 1 in ascending order, which makes
                // Permute emit its orderings in lexicographic order.
                sorted[i] = i;
            }

            double[][] perms = Permutations<double>.Permute(sorted);

            // The tree is created once and reused for the whole run. Each removal phase must
            // therefore fully empty it, so that the next insertion phase starts from nothing.
            RedBlackLeftLeaningDoubleTree tree = new RedBlackLeftLeaningDoubleTree();
            for (int x = 0; x < perms.Length; x++)
            {
                double[] a = perms[x];
                // Even indices insert and odd indices remove, pairing each ordering with the next
                // one in lexicographic order. In the first pair, perms[0] inserts 0 through 9
                // ascending and perms[1] removes 0 through 7, then 9, then 8. Because the number
                // of orderings is even, the run always ends on a removal phase.
                if (x % 2 == 0)
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        double j = a[i];
                        // Each key is stored as its own value. Duplicates never arise within a
                        // phase, because an ordering contains each key exactly once and the tree
                        // is empty when the phase begins.
                        tree.Add(j, j);
                        // Check runs after each individual insertion, not only at the end of the
                        // phase, so a failure points to the exact ordering and step. A false
                        // result aborts the whole test with an exception.
                        if (!tree.Check())
                        {
                            throw new Exception("RedBlackTree Check Failed");
                        }
                    }
                    // After ten distinct insertions into an empty tree, Count must be exactly 10.
                    // A lower count means an insertion was dropped, and a higher one means the
                    // previous removal phase left entries behind.
                    if (tree.Count != a.Length)
                    {
                        throw new Exception("Wrong number of elements in RedBlackTree");
                    }
                    // Every key inserted in this phase must still be reachable once all ten
                    // insertions are done.
                    for (int i = 0; i < a.Length; i++)
                    {
                        double j = a[i];
                        if (!tree.Contains(j))
                        {
                            throw new Exception("Element lost from in RedBlackTree");
                        }
                    }
                }
                else
                {
                    // Removes in the order of this odd-indexed ordering, which differs from the
                    // insertion order just used. Removal sequences therefore vary independently of
                    // how the tree was built.
                    for (int i = 0; i < a.Length; i++)
                    {
                        double j = a[i];
                        // Every key removed here was inserted in the preceding even iteration, so
                        // each Remove targets a key that is present.
                        tree.Remove(j);
                        if (!tree.Check())
                        {
                            throw new Exception("RedBlackTree Check Failed");
                        }
                    }
                    // All ten keys have been removed, so Count must be 0. This also guarantees
                    // that the next insertion phase starts from an empty tree, which its own Count
                    // check relies on.
                    if (tree.Count != 0)
                    {
                        throw new Exception("Wrong number of elements in RedBlackTree");
                    }
                }
            }
            // Writes the tree's ToString to the console. Since the last iteration is a removal
            // phase, this shows the emptied tree.
            Console.WriteLine(tree);
        }

        /// <summary>
        /// Removing a key that is not stored, from an empty tree or a filled one, leaves the tree
        /// as it was.
        /// </summary>
        [Test]
        public void testRedBlackLeftLeaningDoubleTreeRemoveMissingKey()
        {
            RedBlackLeftLeaningDoubleTree tree = new RedBlackLeftLeaningDoubleTree();
            tree.Remove(1.0);
            tree.Add(1.0, 10.0);
            tree.Add(3.0, 30.0);
            tree.Add(5.0, 50.0);
            tree.Remove(4.0);
            Assert.AreEqual(10.0, tree[1.0], "RedBlackTree Remove failed.");
            Assert.AreEqual(30.0, tree[3.0], "RedBlackTree Remove failed.");
            Assert.AreEqual(50.0, tree[5.0], "RedBlackTree Remove failed.");
        }

        /// <summary>
        /// Checks the indexer of the double-specialised tree. Stored keys return their value, and
        /// every absent key, including NaN and the infinities, returns NaN rather than throwing.
        /// </summary>
        [Test]
        public void testRedBlackLeftLeaningDoubleTreeValues()
        {
            RedBlackLeftLeaningDoubleTree tree = new RedBlackLeftLeaningDoubleTree();
            // Values 1 to 5 differ from their keys by one, so a lookup that returned the key
            // itself or a neighbour's value would be detected.
            tree.Add(0.0, 1);
            tree.Add(1.0, 2);
            tree.Add(2.0, 3);
            tree.Add(3.0, 4);
            tree.Add(4.0, 5);

            // Exact keys map to their own values. The int expectations are compared numerically
            // with the double results.
            Assert.AreEqual(1, tree[0.0], "RedBlackTree Contains failed.");
            Assert.AreEqual(2, tree[1.0], "RedBlackTree Contains failed.");
            Assert.AreEqual(3, tree[2.0], "RedBlackTree Contains failed.");
            Assert.AreEqual(4, tree[3.0], "RedBlackTree Contains failed.");
            Assert.AreEqual(5, tree[4.0], "RedBlackTree Contains failed.");
            // From here on NaN is the expected result for each absent key. NaN never compares
            // equal under ==, so a caller testing the indexer's result for absence needs
            // double.IsNaN.
            Assert.AreEqual(Double.NaN, tree[Double.MinValue], "RedBlackTree Contains failed.");
            // Looking up NaN itself also yields NaN, so a returned NaN does not reveal whether the
            // probe was NaN or simply absent.
            Assert.AreEqual(Double.NaN, tree[Double.NaN], "RedBlackTree Contains failed.");
            // Epsilon, just above key 0, returns NaN rather than key 0's value of 1, confirming
            // that the indexer does no nearest-key matching.
            Assert.AreEqual(Double.NaN, tree[Double.Epsilon], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[-0.5], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[0.5], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[1.5], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[2.5], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[3.5], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[4.5], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[Double.MaxValue], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[Double.PositiveInfinity], "RedBlackTree Contains failed.");
            Assert.AreEqual(Double.NaN, tree[Double.NegativeInfinity], "RedBlackTree Contains failed.");
        }


        /// <summary>
        /// Neighbouring-key lookup on the generic tree, which takes no direction argument. It
        /// reports a missing side as default(KeyValuePair&lt;Double, Double?&gt;), which is key 0.0
        /// with a null value. The Double? value type is what makes that default distinguishable
        /// from a real entry.
        /// </summary>
        [Test]
        public void testRedBlackLeftLeaningTreeBounds()
        {
            RedBlackLeftLeaningTree<Double, Double?> tree = new RedBlackLeftLeaningTree<Double, Double?>();
            tree.Add(0.0, 1);
            tree.Add(1.0, 2);
            tree.Add(2.0, 3);
            tree.Add(3.0, 4);
            tree.Add(4.0, 5);
            // Here the key type is not nullable, unlike in the double-specialised test, so a
            // missing neighbour cannot carry a null key.
            KeyValuePair<Double, Double?> low, high;

            // Below the range, low.Key is 0 just like the real first key, so only the null
            // low.Value shows that there is no lower neighbour. High is the genuine first entry
            // (0, 1). A caller that tested the key alone would mistake the empty side for key 0.
            tree.Bounds(-0.5, out low, out high);
            Assert.AreEqual(0, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(null, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(0, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(1, high.Value, "RedBlackTree Contains failed.");

            // Interior probes behave as in the double-specialised tree: 0.5 yields (0, 1) below
            // and (1, 2) above.
            tree.Bounds(0.5, out low, out high);
            Assert.AreEqual(0, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(1, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(1, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(2, high.Value, "RedBlackTree Contains failed.");

            // Each later half-way probe shifts both neighbours up by one key, ending at 3.5, which
            // yields (3, 4) and (4, 5).
            tree.Bounds(1.5, out low, out high);
            Assert.AreEqual(1, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(2, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(2, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(3, high.Value, "RedBlackTree Contains failed.");

            tree.Bounds(2.5, out low, out high);
            Assert.AreEqual(2, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(3, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(3, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(4, high.Value, "RedBlackTree Contains failed.");

            tree.Bounds(3.5, out low, out high);
            Assert.AreEqual(3, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(4, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(4, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(5, high.Value, "RedBlackTree Contains failed.");

            // Above the range, high falls back to the default pair, key 0 with a null value, even
            // though 0 lies below the probe. Again only the null value separates it from a genuine
            // entry.
            tree.Bounds(4.5, out low, out high);
            Assert.AreEqual(4, low.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(5, low.Value, "RedBlackTree Contains failed.");
            Assert.AreEqual(0, high.Key, "RedBlackTree Contains failed.");
            Assert.AreEqual(null, high.Value, "RedBlackTree Contains failed.");
        }

        /// <summary>
        /// Runs the same scripted insert, remove and probe sequence as the double-specialised test
        /// on the generic tree with double values, so both trees are held to identical membership
        /// behaviour.
        /// </summary>
        [Test]
        public void testRedBlackLeftLeaningTreeInsertRemove()
        {
            // Double and double name the same type. The values stay 0.0 because only membership is
            // checked.
            RedBlackLeftLeaningTree<Double, double> tree = new RedBlackLeftLeaningTree<Double, double>();
            tree.Add(0.0, 0.0);
            tree.Add(1.0, 0.0);
            tree.Add(2.0, 0.0);
            tree.Add(3.0, 0.0);
            tree.Add(4.0, 0.0);
            Assert.AreEqual(true, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Removal order is 0, 4, 2, 1, 3 as before, and each step changes exactly one key from
            // present to absent.
            tree.Remove(0);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(4);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(2);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(1);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // After this removal the tree is empty and all probes must miss.
            tree.Remove(3);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Refilling the emptied instance checks that the generic tree is reusable after its
            // last entry has been removed.
            tree.Add(0.0, 0.0);
            tree.Add(1.0, 0.0);
            tree.Add(2.0, 0.0);
            tree.Add(3.0, 0.0);
            tree.Add(4.0, 0.0);
            Assert.AreEqual(true, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Descending-order pass on a new generic tree, mirroring the ascending pass. Each key
            // lands below all keys already present.
            tree = new RedBlackLeftLeaningTree<Double, double>();
            tree.Add(4.0, 0.0);
            tree.Add(3.0, 0.0);
            tree.Add(2.0, 0.0);
            tree.Add(1.0, 0.0);
            tree.Add(0.0, 0.0);
            Assert.AreEqual(true, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(0);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(4);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(2);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(1);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(3);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Interleaved insertion order 4, 0, 2, 1, 3, in which the later keys land between
            // existing ones.
            tree = new RedBlackLeftLeaningTree<Double, double>();
            tree.Add(4.0, 0.0);
            tree.Add(0.0, 0.0);
            tree.Add(2.0, 0.0);
            tree.Add(1.0, 0.0);
            tree.Add(3.0, 0.0);
            Assert.AreEqual(true, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(0);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(4);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(2);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(1);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(true, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            tree.Remove(3);
            Assert.AreEqual(false, tree.Contains(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(false, tree.Contains(Double.NegativeInfinity), "RedBlackTree Contains failed.");
        }

        /// <summary>
        /// Checks Get on the generic tree with two value types. For a non-nullable value a missing
        /// key returns the type's default, 0, and for Double? it returns null.
        /// </summary>
        [Test]
        public void testRedBlackLeftLeaningTreeValues()
        {
            RedBlackLeftLeaningTree<Double, double> tree = new RedBlackLeftLeaningTree<Double, double>();
            // Values 1 to 5 keep every stored value non-zero, so a found key is never confused
            // with the 0 returned for a missing one. If 0 were stored as a real value, Get alone
            // could not show absence, and Contains would be needed.
            tree.Add(0.0, 1);
            tree.Add(1.0, 2);
            tree.Add(2.0, 3);
            tree.Add(3.0, 4);
            tree.Add(4.0, 5);

            // The int expectations are compared numerically with the double values that Get
            // returns.
            Assert.AreEqual(1, tree.Get(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(2, tree.Get(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(3, tree.Get(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(4, tree.Get(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(5, tree.Get(4.0), "RedBlackTree Contains failed.");
            // Every absent key, including NaN, Epsilon and the infinities, returns
            // default(double), which is 0.
            Assert.AreEqual(0, tree.Get(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(0, tree.Get(Double.NegativeInfinity), "RedBlackTree Contains failed.");

            // Same data with Double? values; the int arguments convert implicitly to Double?.
            RedBlackLeftLeaningTree<Double, Double?> tree2 = new RedBlackLeftLeaningTree<Double, Double?>();
            tree2.Add(0.0, 1);
            tree2.Add(1.0, 2);
            tree2.Add(2.0, 3);
            tree2.Add(3.0, 4);
            tree2.Add(4.0, 5);

            // Found keys return their nullable values, which NUnit compares numerically with the
            // int expectations.
            Assert.AreEqual(1, tree2.Get(0.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(2, tree2.Get(1.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(3, tree2.Get(2.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(4, tree2.Get(3.0), "RedBlackTree Contains failed.");
            Assert.AreEqual(5, tree2.Get(4.0), "RedBlackTree Contains failed.");
            // With a nullable value type, absent keys return null, which no stored value here can
            // equal, so absence is unambiguous.
            Assert.AreEqual(null, tree2.Get(Double.MinValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(Double.NaN), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(Double.Epsilon), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(-0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(0.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(1.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(2.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(3.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(4.5), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(Double.MaxValue), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(Double.PositiveInfinity), "RedBlackTree Contains failed.");
            Assert.AreEqual(null, tree2.Get(Double.NegativeInfinity), "RedBlackTree Contains failed.");
        }

    }
}
