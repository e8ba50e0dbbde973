/*
 * Orders DataOperation objects by their shortDescription text for non-generic sorting, casting
 * both arguments directly.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace TIME.Winforms.DataCalculator
{
    public class DataOperationCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((DataOperation)x).shortDescription.CompareTo(((DataOperation)y).shortDescription);
        }
    }
}
