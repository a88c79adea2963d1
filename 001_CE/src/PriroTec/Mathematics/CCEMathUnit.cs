/*
 * Maps unit types to display names for the SI or US system through one table. The enum value is
 * cast directly to a row index, so the table order must match ECEUnitType, with an "undef" row at
 * each end for the out-of-range bounds. Each row also holds a factor to the base unit, for example
 * 60 for min to seconds or 0.0254 for in to metres, though only the names are read here.
 */
namespace CE.PriroTec.Mathematics
{
	/// <summary>
	/// Unit names and factors for the SI and US unit systems.
	/// </summary>
	public class CCEMathUnit
	{
		#region Private Members
		/// <summary>
		/// Only assigned here, so the one-argument GetUnitTypeText always returns SI names.
		/// </summary>
		private ECEUnitSystem m_unitSystem = ECEUnitSystem.UNITMODE_SI;

		private struct TUnitType 
		{
			public string m_sNameSI;
			public double m_dFactorSI;
			public string m_sNameUS;
			public double m_dFactorUS;

            public TUnitType(string sNameSI, double dFactorSI, string sNameUS, double dFactorUS)
            {
                m_sNameSI = sNameSI;
                m_dFactorSI = dFactorSI;
                m_sNameUS = sNameUS;
                m_dFactorUS = dFactorUS;
            }
		}


        /// <summary>
        /// Several SI rows share one US row name; for example m, cm and mm all show as "in" under
        /// the US system.
        /// </summary>
        private TUnitType[] m_arrUnit = new TUnitType[]{
                                      new TUnitType("undef", 1.0, "undef", 1.0),

                                      new TUnitType("€", 1.0, "€", 1.0), // UNIT_MONEY
                                      new TUnitType("", 1.0, "", 1.0), // UNIT_NUMBER
                                      new TUnitType("%", 1.0/100.0, "%", 1.0 / 100.0), // UNIT_PERC
                                      new TUnitType("s", 1.0, "s", 1.0), // UNIT_TIME
                                      new TUnitType("min", 60.0, "min", 60.0), // UNIT_TIME
                                      new TUnitType("h", 3600.0, "h", 3600.0), // UNIT_TIME
                                      new TUnitType("m", 1.0, "in", 0.0254), // UNIT_LENGTH
                                      new TUnitType("cm", 0.01, "in", 0.0254), // UNIT_LENGTH
                                      new TUnitType("mm", 0.001, "in", 0.0254), // UNIT_LENGTH
                                      new TUnitType("kg", 1.0, "lb", 0.45351473922902494), // UNIT_WEIGHT
                                      new TUnitType("g", 0.001, "lb", 0.45351473922902494), // UNIT_WEIGHT
                                      new TUnitType("°", 1.0, "°", 1.0), // UNIT_ANGLE_DEGREE
                                      new TUnitType("°", 1.0, "°", 1.0), // UNIT_DEGREE_CELSIUS
                                      new TUnitType("F", 1.0, "F", 1.0), // UNIT_DEGREE_FAHRENHEIT
                                      new TUnitType("K", 1.0, "K", 1.0), // UNIT_TEMPERATURE_KELVIN
                                      new TUnitType("V", 1.0, "V", 1.0), // UNIT_ELECTRIC_VOLTAGE
                                      new TUnitType("A", 1.0, "A", 1.0), // UNIT_ELECTRIC_CURRENT/UNIT_ELECTRIC_AMPERE
                                      new TUnitType("Ohm", 1.0, "Ohm", 1.0), // UNIT_ELECTRIC_RESISTOR
                                      new TUnitType("W", 1.0, "W", 1.0), // UNIT_ELECTRIC_POWER

                                      new TUnitType("undef", 1.0, "undef", 1.0)
                                   };

	        #endregion
		
		#region Public Types
		#endregion

		public CCEMathUnit()
		{
		}

		public string GetUnitTypeText(ECEUnitSystem unitSystem, ECEUnitType unitType)
		{
			// Excludes both sentinel values and anything beyond them, which returns an empty
			// string instead of indexing outside the table.
			if (unitType <= ECEUnitType.UNIT_UNDEF_FIRST || unitType >= ECEUnitType.UNIT_UNDEF_LAST) return "";
			
			switch (unitSystem) 
			{
				case ECEUnitSystem.UNITMODE_US: return m_arrUnit[(int) unitType].m_sNameUS;
				// Any system other than US falls back to the SI name.
				default: return m_arrUnit[(int) unitType].m_sNameSI;
			}
		}

		/// <summary>
		/// Uses the instance's system, which is SI unless m_unitSystem is changed.
		/// </summary>
		public string GetUnitTypeText(ECEUnitType unitType)
		{
			return GetUnitTypeText(m_unitSystem, unitType);
		}
	}


	/// <summary>
	/// Global variable for unit conversion
	/// </summary>
	public class CCEGlobMathUnit
	{
		/// <summary>
		/// Unit class
		/// </summary>
		public static CCEMathUnit unit = new CCEMathUnit();
	}
}
