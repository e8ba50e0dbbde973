/*
 * Supplies GenericDataTests with two blank LinkData operands drawn from one ten-link set. They are
 * rebuilt in SetUp before each test and released in TearDown.
 */
using TIME.DataTypes.NodeLinkNetwork;
using TIME.Core;
using NUnit.Framework;

namespace TIME.Tests.DataTypesTests
{
    public class TestLinkData : GenericDataTests
    {
        private LinkData _lhs;
        private LinkData _rhs;

        private LinkSet links;

        protected override Data lhs() { return _lhs; }
        protected override Data rhs() { return _rhs; }

        [SetUp]
        protected override void SetUp()
        {
            links = new LinkSet();
            TestLinkSet.configureSimpleLinkSet(links, 10);
            // Both operands come from the same LinkSet. If blankData returns some other Data type,
            // the cast throws in SetUp.
            _lhs = (LinkData)links.blankData();
            _rhs = (LinkData)links.blankData();
        }

        [TearDown]
        protected override void TearDown()
        {
            links = null;
            _lhs = null;
            _rhs = null;
        }
    }
}
