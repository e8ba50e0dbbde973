/*
 * Tests reflection helpers on a small model: dynamic-method accessors for a field, a property and
 * a list entry, parameter discovery by attribute, and memento capture and restore. SmallModel
 * mixes double and int parameters, a property parameter, a memory state and a plain list so each
 * helper's selection can be checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using TIME.Core.Metadata;
using TIME.Tools.InitialStateMementos;
using TIME.Tools.Prototyping;
using TIME.Tools.Reflection;

namespace TIME.Tools.Tests.Reflection
{
    [TestFixture]
    public class TestReflectionJobs
    {
        private class SmallModel : IHasPostMementoApplicationAction
        {
            [Parameter] public double b;
            [Parameter] public int n;
            [MemoryState] public double store;
            public List<double> list = new List<double> {1.0, 2.0};
            /// <summary>
            /// A property parameter: found by ParameterBuilder but not by sortedFields, which looks
            /// only at fields.
            /// </summary>
            [Parameter] public double a { get; private set; }
            public bool restored;

            public void PostMementoApplicationAction()
            {
                restored = true;
            }
        }

        [Test]
        public void testDynamicMethodAccessors()
        {
            // The setting is static, so the old value is saved and restored in finally to leave
            // other tests unaffected.
            bool saved = ReflectedAccessor.GenerateDynamicMethodAccessors;
            ReflectedAccessor.GenerateDynamicMethodAccessors = true;
            try
            {
                SmallModel m = new SmallModel();
                ReflectedItem field = ReflectedItem.NewItem("b", m);
                ReflectedItem property = ReflectedItem.NewItem("a", m);
                field.itemValue = 2.5;
                property.itemValue = 4.0;
                Assert.AreEqual(2.5, m.b);
                Assert.AreEqual(4.0, (double) property.itemValue);
                // Addresses index 1 of list, so setting it replaces 2.0 with 9.0.
                ReflectedCollectionEntry entry = new ReflectedCollectionEntry(ReflectedItem.NewItem("list", m), m.list, 1, null);
                entry.itemValue = 9.0;
                Assert.AreEqual(9.0, m.list[1]);
            }
            finally
            {
                ReflectedAccessor.GenerateDynamicMethodAccessors = saved;
            }
        }

        [Test]
        public void testParameterBuilderFindsParametersByAttribute()
        {
            SmallModel m = new SmallModel();
            ReflectedAccessor[] found = new ParameterBuilder(new Type[] {typeof (double)}).reflectedAccessors(m);
            // Only double parameters are asked for, so int n is left out; a and b come back
            // ordered by name.
            Assert.AreEqual(new string[] {"a", "b"}, Array.ConvertAll(found, delegate(ReflectedAccessor r) { return r.itemName; }));
#pragma warning disable 618
            // Warning 618 is the obsolete-member warning, raised here by ReflectedItemSet.
            ReflectedItemSet set = new ReflectedItemSet();
            set.add(m);
            Assert.AreEqual(found, new ArrayList(set.Keys).ToArray(typeof (ReflectedAccessor)), "the set sorts the same accessors by name");
#pragma warning restore 618
            // Fields only, of any type: the property a is absent and int n is present.
            Assert.AreEqual(new string[] {"b", "n"}, Array.ConvertAll(ModelTools.sortedFields(typeof (SmallModel), typeof (ParameterAttribute)), delegate(System.Reflection.FieldInfo f) { return f.Name; }));
        }

        [Test]
        public void testMementoManagerRestoresState()
        {
            SmallModel m = new SmallModel();
            m.store = 3.0;
            m.b = 1.0;
            MementoManager manager = new MementoManager();
            // The memento captures store = 3 before both fields change; applying it resets store
            // alone, and restored shows the post-application hook ran.
            manager.associate(new MementoBuilder().createMemento(m), m);
            m.store = 7.0;
            m.b = 5.0;
            manager.applyAllMemento();
            Assert.AreEqual(3.0, m.store, "memory state restored");
            Assert.AreEqual(5.0, m.b, "a parameter is no memory state");
            Assert.IsTrue(m.restored);
        }
    }
}
