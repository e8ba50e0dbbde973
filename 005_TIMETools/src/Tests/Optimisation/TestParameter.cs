/*
 * Tests ParameterSet and ParameterSpec. The tests build sets from a model type or a model
 * instance, and check default bounds and boundary enforcement. They also check text and XML round
 * trips, and the smallest interval spanning one parameter across several sets. Three private
 * helpers are chained: createTestParameterSet builds a set with custom specs for p1 and p2,
 * serialiseDeserialiseParameterSet copies it through XmlSerializer, and
 * assertDeserlialisedParameterSet compares each spec field of the copy with the original. Most
 * tests use ModelTestOptimiser, while VerySimpleModel supplies constructor values that a set built
 * from it should pick up.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.Tests.TestHelpers;
using TIME.Tools.Optimisation;
using TIME.Tools.Reflection;
using Variables = TIME.Core.Metadata;

namespace TIME.Tools.Tests.Optimisation
{
	[TestFixture]
	public class TestParameter : TIMETestCase
	{
		/// <summary>
		/// Minimal model with two parameters bounded to [0, 1]; p2 differs from p1 only in passing
		/// true to Parameter, so the default-value test covers both forms of the attribute.
		/// </summary>
		public class VerySimpleModel: Core.Model{
			public const double P1_DEFAULT_VALUE = 0.44;
			public	const double P2_DEFAULT_VALUE = 0.55;
			[Parameter]
			[Minimum (0)]
			[Maximum (1)]
			public double p1;
			[Parameter (true)]
			[Minimum (0)]
			[Maximum (1)]
			public double p2;
			/// <summary>
			/// TestGetDefaultInstanceValues expects a set built from this type to read these exact
			/// constructor values, so the constants and that test move together.
			/// </summary>
			public VerySimpleModel()
			{
				p1  = P1_DEFAULT_VALUE;
				p2 = P2_DEFAULT_VALUE;
			}
			
			/// <summary>
			/// GetMember returns an array, and [0] takes its single match; renaming the field makes
			/// this index throw.
			/// </summary>
			public static MemberInfo mi_p1
			{
				get { return typeof (TestParameter.VerySimpleModel).GetMember("p1")[0]; }
			}
			
			public static MemberInfo mi_p2
			{
				get { return typeof (TestParameter.VerySimpleModel).GetMember("p2")[0]; }
			}
			
			/// <summary>
			/// Empty step: the model is only used for its parameter metadata and default values.
			/// </summary>
			public override void runTimeStep ()
			{
			}
		}
		
		/// <summary>
		/// Nothing is prepared here; each test creates its own sets.
		/// </summary>
		[SetUp]
		protected override void SetUp ()
		{
		}
		
		/// <summary>
		/// For m2 both specs are read back out of the two sets. For m1 the copy is compared with
		/// psp1, the spec object kept from creation. Doubles are compared within 1e-9; isFixed,
		/// decimalPlaces and the parameter count must match exactly.
		/// </summary>
		private static void assertDeserlialisedParameterSet (ParameterSet ps,
		                                                     MemberInfo m1,
		                                                     MemberInfo m2,
		                                                     ParameterSpec psp1,
		                                                     ParameterSet ps2)
		{
			ParameterSpec psp2 = ps2.paramSpec (m1);
			ParameterSpec origSecond = ps.paramSpec (m2);
			ParameterSpec deserSecond = ps2.paramSpec (m2);
			Assert.AreEqual (origSecond.min, deserSecond.min, 1e-9, "Minimum second parameter value ");
			Assert.AreEqual (origSecond.max, deserSecond.max, 1e-9, "Maximum second parameter value ");
			Assert.AreEqual (origSecond.Value, deserSecond.Value, 1e-9, "Second parameter value ");
			Assert.AreEqual (origSecond.isFixed, deserSecond.isFixed, "Second parameter is fixed");
			Assert.AreEqual (origSecond.decimalPlaces, deserSecond.decimalPlaces, "Second parameter DecimalPlaces");
			Assert.AreEqual (ps.Count, ps2.Count, "number of parameters ");
			//Assert on field min
			Assert.AreEqual (psp1.min, psp2.min, 1e-9, "Minimum parameter value ");
			//Assert on field max
			Assert.AreEqual (psp1.max, psp2.max, 1e-9, "Maximum parameter value ");
			//Assert on field value
			Assert.AreEqual (psp1.Value, psp2.Value, 1e-9, "Parameter value ");
			//Assert on field isFixed
			Assert.AreEqual (psp1.isFixed, psp2.isFixed, "Parameter is fixed");
			//Assert on field decimalPlaces
			Assert.AreEqual (psp1.decimalPlaces, psp2.decimalPlaces, "DecimalPlaces");
		}

		/// <summary>
		/// Overwrites p1 and p2 specs with distinct values, so a round trip that dropped or swapped
		/// a field would fail the comparison. For example, decimalPlaces is 3 for p1 and 6 for p2.
		/// psp1 is passed back so callers can compare against the original spec object.
		/// </summary>
		private static void createTestParameterSet (out ParameterSet ps, out MemberInfo m1, out MemberInfo m2, out ParameterSpec psp1)
		{
			ps = new ParameterSet (typeof (ModelTestOptimiser));
			// Get parameter MemberInfos
			m1 = ModelTestOptimiser.mi_p1;
			m2 = ModelTestOptimiser.mi_p2;
			psp1 = ps.paramSpec (m1);
			ParameterSpec psp2 = ps.paramSpec (m2);
			// Set custom field values
			psp1.min = 0.33;
			psp1.max = 8.0;
			psp1.Value = 0.4568798766798;
			psp1.isFixed = true;
			psp1.decimalPlaces = 3;

			psp2.min = -4;
			psp2.max = -2;
			psp2.Value = -1.23456789;
			psp2.isFixed = false;
			psp2.decimalPlaces = 6;
		}
		
		/// <summary>
		/// Serialises into a MemoryStream and then deserialises from the same stream with the same
		/// serializer; the copy is both assigned to ps2 and returned.
		/// </summary>
		private static ParameterSet serialiseDeserialiseParameterSet (ParameterSet ps, out ParameterSet ps2)
		{
			// Serialise custom parameter set
			using (MemoryStream ms = new MemoryStream ()) {
				XmlSerializer ser = new XmlSerializer (typeof (ParameterSet));
				using (StreamWriter sw = new StreamWriter (ms)) {
					ser.Serialize (sw, ps);
					// Flush pushes buffered XML into ms before the rewind; otherwise the reader
					// could see an incomplete document.
					sw.Flush ();
					// reset the stream for reading
					ms.Seek (0, SeekOrigin.Begin);
					using (StreamReader sr = new StreamReader (ms)) {
						ps2 = (ParameterSet)ser.Deserialize (sr);
					}
				}
			}
			return ps2;
		}
		
		[Test]
		public void TestConstraints ()
		{
			// Adds a1 and a2 at 0.5 with no assertion, so the test passes as long as Add does not
			// throw.
			Type t = typeof (ModelTestOptimiser);
			ParameterSet ps = new ParameterSet (t);
			ps.Add (t.GetField ("a1"), 0.5);
			ps.Add (t.GetField ("a2"), 0.5);
		}
		
		[Test]
		public void TestGetDefaultInstanceValues ()
		{
			// With the extra true argument, the indexer is expected to return 0.44 for p1 and 0.55
			// for p2, within 1e-12.
			ParameterSet ps = new ParameterSet (typeof (VerySimpleModel), true);
			Assert.AreEqual (VerySimpleModel.P1_DEFAULT_VALUE, ps [VerySimpleModel.mi_p1], 1E-12, "The default value of a parameter of a model instance was not retrieved");
			Assert.AreEqual (VerySimpleModel.P2_DEFAULT_VALUE, ps [VerySimpleModel.mi_p2], 1E-12, "The default value of a parameter of a model instance, fixed parameter by default, was not retrieved");
		}
		
		[Test]
		public void TestParameterSet ()
		{
			// Built from the type, the set holds three parameters; built from an instance, it
			// reads the instance's current values (0.33 and 0.18) rather than defaults.
			ParameterSet ps = new ParameterSet (typeof (ModelTestOptimiser));
			Assert.IsTrue (ps.Count == 3, "ModelTestOptimiser should have three parameters (2 doubles and an integer)");
			
			ps = new ParameterSet (new ModelTestOptimiser () { p1 = 0.33, p2 = 0.18 });
			Assert.AreEqual (0.33, ps [ModelTestOptimiser.mi_p1], 1e-9, "the newly built parameterSet did not retrieve the correct value for p1 from the model instance");
			Assert.AreEqual (0.18, ps [ModelTestOptimiser.mi_p2], 1e-9, "the newly built parameterSet did not retrieve the correct value for p2 from the model instance");
		}
		
		[Test]
		public void TestParameterSetSerialisation (){
			ParameterSet ps;
			MemberInfo m1, m2;
			ParameterSpec psp1;
				
			// Set custom field values
			createTestParameterSet (out ps, out m1, out m2, out psp1);
			
			// test ToString and tryParse
			string strPs = ps.ToString ();
			Console.WriteLine (strPs);
			
			ParameterSet psSpecial = null;
			ParameterSet.tryParse (out psSpecial, strPs, typeof (ModelTestOptimiser));
			assertDeserlialisedParameterSet (ps, m1, m2, psp1, psSpecial);
		}
		
		[Test]
		public void TestParameterSpec (){
			// Create a custom parameter
			Type t = typeof (ModelTestOptimiser);
			// The expected default bounds for p1 are -10 and 10.
			ParameterSet ps = new ParameterSet (t);
			FieldInfo field = t.GetField ("p1");
			ParameterSpec psp1 = ps.paramSpec (field);
			// check min and max values initialised (with default values)
			Assert.AreEqual (-10, psp1.min, 1E-6, "Min of parameter ModelTestOptimiser.p1");
			Assert.AreEqual (10, psp1.max, 1E-6, "Max of parameter ModelTestOptimiser.p1");
			
			// check value cannot be set outside boundaries
			bool success = psp1.setValue (3);
			psp1.enforceBoundaries = true;
			Assert.IsTrue (success, "The parameter value could not be set successfully, yet within boundaries");
			Assert.IsTrue (psp1.Value == 3, "The parameter value could not be set to the right value");
			
			success = psp1.setValue (psp1.min - 1);
			Assert.IsTrue (!success, "When boundaries are enforced, the parameter value should not be indicated as set successfully");
			Assert.IsTrue (psp1.Value == psp1.min, "The parameter value cannot be less than the minimim if boundaries enforced");
		}
		
		
		[Test]
		[Category ("Slow")]
		public void TestParametSetXMLSerialisation ()
		{
			// First part checks a plain XML round trip of the custom set.
			ParameterSet ps;
			MemberInfo m1,m2;
			ParameterSpec psp1;
				
			// Set custom field values
			createTestParameterSet (out ps, out m1, out m2, out psp1);
			// Deserialise (log details if error)
			ParameterSet ps2 = null;
			ps2 = serialiseDeserialiseParameterSet (ps, out ps2);
			assertDeserlialisedParameterSet (ps, m1, m2, psp1, ps2);

			// setting with a value outside max
			// set the max for parameter p1
			ParameterSpec psp3 = ps.paramSpec (m1);
			// parameter wchich must be serialised
			double expected = MaximumAttribute.MaximumFor (psp3.member) + 2;
			psp3.max = expected + 1;
			psp3.Value = expected;
			// Compares against the copy from the first round trip, before the set is serialised
			// again.
			Assert.AreEqual (ps.Count, ps2.Count, "number of parameters ");
			ps2 = serialiseDeserialiseParameterSet (ps, out ps2);
			ParameterSpec psp4 = ps2.paramSpec (m1);
			Assert.AreEqual (psp3.Value, psp4.Value, 1e-9, "Parameter value ");
			Assert.AreEqual (psp3.max, psp4.max, 1e-9, "Parameter max ");
		}
		
		[Test]
		public void TestSmallestIntervalCalculation ()
		{
			// Three independent sets over the same model type, each given its own p1 value.
			ParameterSet ps1 = new ParameterSet (typeof (ModelTestOptimiser));
			ParameterSet ps2 = new ParameterSet (typeof (ModelTestOptimiser));
			ParameterSet ps3 = new ParameterSet (typeof (ModelTestOptimiser));
			
			// Set custom field values
			MemberInfo m1 = ModelTestOptimiser.mi_p1;
			ps1 [m1] = -1;
			ps2 [m1] = 2;
			ps3 [m1] = 0;
			
			double min, max;
			ParameterSet[] pss = new ParameterSet[]{ps1,ps2,ps3};
			// Across the values -1, 2 and 0, the narrowest interval covering them all is [-1, 2].
			ParameterSet.GetSmallestIntervalForValues (pss, AccessorMemberInfo.instance (m1), out min, out max);
			Assert.AreEqual (-1, min, "Incorrect minimum");
			Assert.AreEqual (2, max, "Incorrect maximum");
		}
	}
}
