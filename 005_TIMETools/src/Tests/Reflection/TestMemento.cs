/*
 * Captures an object's MemoryState fields in a memento built by reflection, changes the object,
 * and checks that applying the memento puts those fields back. It then sends the memento through a
 * string serialiser and repeats the check with the deserialised copy. The empty-memento test
 * checks that a memento with no reflected type survives the same round trip.
 */
using System;
using NUnit.Framework;
using TIME.Core.Metadata;
using TIME.Tools.InitialStateMementos;
using TIME.Tests.TestHelpers;

namespace TIME.Tools.Tests.Reflection
{
	[TestFixture]
	public class TestMemento : TIMETestCase
	{
		/// <summary>
		/// Holds one value under each attribute kind, and init sets all five fields to the same
		/// number, so any field the memento restores shows the captured value rather than the later
		/// one.
		/// </summary>
		class MemoryStateClass
		{
			[MemoryState]	public double memState1 ;
			[MemoryState]	public double memState2 ;

			[Parameter]		public double param1 ;
			
			[State]			public double state1 ;
			[State]			public double state2 ;

				
			public void init ( double d ) {
				this.param1 = d;
				
				this.state1 = d ;
				this.state2 = d ;
			
				this.memState1 = d ;
				this.memState2 = d ;
			}
		}
		
		[Test]		public void testMemento ()
		{ 
			MementoBuilder argMB = new MementoBuilder () ;
			
			MemoryStateClass argMEMO = new MemoryStateClass () ;
			  argMEMO.init ( 1.0 ) ;
			
			// Captured while every field is 1.0; the later init calls give the values 3.0 and
			// -99.0 that the memento must overwrite.
			IMemento argM = argMB.createMemento ( argMEMO ) ;
				
   			// Change the memory state object
   			argMEMO.init ( 3.0 ) ;
   	
			// Only memState1 and memState2 are asserted afterwards, so the test pins down
			// restoration of MemoryState fields only.
			argM.ApplyMementoStateToObject ( argMEMO );

			// Check initialisation is as expected
			double [] stateAccesors = new double [] {  argMEMO.memState1, argMEMO.memState2 };

			foreach ( double s in  stateAccesors )
				Assert.AreEqual ( 1.0, s, 0.000000000001, "Memory state not restored by memento" );
			
			// Perform a serialise/deserialise round trip and check againts base memory:
			MementoSerialiserBuilder argSB = new MementoSerialiserBuilder () ;
			
			// The serialiser is chosen from the memento it will handle, and the same instance both
			// serialises and deserialises.
			MementoSerialiser argSERIAL = argSB.serialiser ( argM );

			string argXML = argSERIAL.serialise ( argM );
			
			IMemento argAcrossTheWire = argSERIAL.deserialise ( argXML ) ;

			// The as cast gives null if deserialise returns another memento type, and reading
			// reflectedType on the next line would then throw NullReferenceException.
			BasicReflectionMemento argM2 = argAcrossTheWire as BasicReflectionMemento ;
		
			Assert.AreEqual ( typeof ( MemoryStateClass ), argM2.reflectedType, "Type not retrieved correctly by serialiser/deserialiser" );
			
   			// Change the memory state object
   			argMEMO.init ( -99.0 ) ;
   	
			// Applies the deserialised copy, not the original, so passing means the captured
			// values survived the string round trip as well as the type.
			argM2.ApplyMementoStateToObject ( argMEMO );
			
   			stateAccesors = new double [] {  argMEMO.memState1, argMEMO.memState2 };
   			
   			foreach ( double s in  stateAccesors )
				Assert.AreEqual ( 1.0, s, 0.000000000001, "Memory state not restored by memento" );
		}

		[Test]		public void testEmptyMementoRoundTrip ()
		{
			BasicMementoSerialiser argSERIAL = new BasicMementoSerialiser () ;
			// A default BasicReflectionMemento has no reflected type, and deserialising it must
			// give back a memento whose reflectedType is still null.
			string argEmpty = argSERIAL.serialise ( new BasicReflectionMemento () );
			BasicReflectionMemento argM = argSERIAL.deserialise ( argEmpty ) as BasicReflectionMemento ;
			Assert.IsNull ( argM.reflectedType, "Empty memento not restored as empty" );
		}
	}
}
