/*
 * Pairs a frequency in hertz with a voltage in volts. A fixed table of eight common pairs keeps
 * voltage at eight times frequency, and 50 Hz with 400 V is the default.
 */
using System;

namespace Caldedex.Vap.Runtime.DataLayer.Vap
{
	[Serializable]
	public class FrequencyVoltagePair
	{
		/// <summary>
		/// Each read builds a new array, so callers may change it without affecting other reads.
		/// </summary>
		public static FrequencyVoltagePair[] CommonPairs
		{
			get
			{
				//Hertz   Volt		
				//60   480						
				//55   440						
				//50   400	->Default						
				//45   360						
				//40   320						
				//35   280						
				//30   240						
				//25   200
				return new FrequencyVoltagePair[]{
				                                 	new FrequencyVoltagePair(60,480),
				                                 	new FrequencyVoltagePair(55,440),
				                                 	new FrequencyVoltagePair(50,400),
				                                 	new FrequencyVoltagePair(45,360),
				                                 	new FrequencyVoltagePair(40,320),
				                                 	new FrequencyVoltagePair(35,280),
				                                 	new FrequencyVoltagePair(30,240),
				                                 	new FrequencyVoltagePair(25,200)
				                                 };
			}
		}

		public static FrequencyVoltagePair DefaultPair
		{
			get
			{
				return new FrequencyVoltagePair(50, 400);
			}
		}

		/// <summary>
		/// Uses exact double equality. 45 gives 360, while 52 or 49.9 match nothing and fall back
		/// to the default 400.
		/// </summary>
		public static double GetVoltageByFrequency(double frequency)
		{
			foreach(FrequencyVoltagePair pair in CommonPairs)
			{
				if (pair.Frequency == frequency)
					return pair.Voltage;
			}

			return FrequencyVoltagePair.DefaultPair.Voltage;
		}

		public FrequencyVoltagePair(double frequency, double voltage)
		{
			this.Frequency = frequency;
			this.Voltage = voltage;
		}

		public double Frequency
		{
			get;
			set;
		}

		public double Voltage
		{
			get;
			set;
		}
	}
}
