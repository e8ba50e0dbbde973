/*
 * Exposes the seven base units as static properties, each read from the baseUnit held by a
 * RefUnit; clone returns the same object, so every base unit stays one shared instance.
 */
using System;

namespace TIME.Core.Units {
	[System.Serializable]
	public sealed class BaseUnit : SimpleUnit {
		
		internal BaseUnit(UnitPrefix prefix, RefUnit b)
			: base(prefix, b) {
		}
		
		public static BaseUnit length {
			get { return RefUnit.m.baseUnit; }
		}
		
		public static BaseUnit mass {
			get { return RefUnit.g.baseUnit; }
		}
		
		public static BaseUnit time {
			get { return RefUnit.s.baseUnit; }
		}
		
		public static BaseUnit temperature {
			get { return RefUnit.K.baseUnit; }
		}

		public static BaseUnit electricCurrent {
			get { return RefUnit.A.baseUnit; }
		}
		
		public static BaseUnit amount {
			get { return RefUnit.mol.baseUnit; }
		}
		
		public static BaseUnit luminousIntensity {
			get { return RefUnit.cd.baseUnit; }
		}
		
		/// <summary>
		/// Generic form of the named properties above: it reads the same baseUnit from the RefUnit
		/// that getRefUnit finds for the given dimension.
		/// </summary>
		public static BaseUnit baseUnitFor(ElementaryDimension d) {
			return RefUnit.getRefUnit(d).baseUnit;
		}
		
		public override Unit clone() {
			return this;
		}
	}
}
