/*
 * Holds a frequency paired with a voltage, offers two fixed tables of such pairs, and maps a
 * frequency to its voltage using the larger table. Pairs compare and hash by value over both
 * numbers, so equal pairs match in collections.
 */
using System;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    [Serializable]
    public class FrequencyVoltagePair
    {
        /// <summary>
        /// Builds a new array on every read, so callers may change the returned pairs without
        /// affecting later reads. In each entry the voltage is eight times the frequency, running
        /// from 70 down to 15 in steps of 5.
        /// </summary>
        public static FrequencyVoltagePair[] CommonPairs => new []
        {
            new FrequencyVoltagePair(70, 560),
            new FrequencyVoltagePair(65, 520),
            new FrequencyVoltagePair(60, 480),
            new FrequencyVoltagePair(55, 440),
            new FrequencyVoltagePair(50, 400),
            new FrequencyVoltagePair(45, 360),
            new FrequencyVoltagePair(40, 320),
            new FrequencyVoltagePair(35, 280),
            new FrequencyVoltagePair(30, 240),
            new FrequencyVoltagePair(25, 200),
            new FrequencyVoltagePair(20, 160),
            new FrequencyVoltagePair(15, 120),
        };

        /// <summary>
        /// A separate two-entry list, also built fresh on each access; GetVoltageByFrequency does
        /// not consult it.
        /// </summary>
        public static FrequencyVoltagePair[] DefaultPairs => new []
        {
            new FrequencyVoltagePair(60, 460),
            new FrequencyVoltagePair(50, 400)
        };

        /// <summary>
        /// Scans CommonPairs for an exact match: 50 gives 400, while 52 or any other value not in
        /// the table also falls back to 400.
        /// </summary>
        public static double GetVoltageByFrequency( double frequency )
        {
            foreach (var pair in CommonPairs)
                if (pair.Frequency == frequency)
                    return pair.Voltage;

            return 400;
        }

        public FrequencyVoltagePair( double frequency , double voltage )
        {
            Frequency = frequency;
            Voltage = voltage;
        }


        public double Frequency { get; set; }
        public double Voltage { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as FrequencyVoltagePair;
            // Any object that is not a FrequencyVoltagePair, including null, is unequal.
            return other != null && this.Equals(other);
        }

        protected bool Equals(FrequencyVoltagePair other)
        {
            return Frequency.Equals(other.Frequency) && Voltage.Equals(other.Voltage);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR keeps swapped values such as (50, 400) and
                // (400, 50) from usually hashing alike. Unchecked lets the product wrap instead of
                // throwing.
                return (Frequency.GetHashCode() * 397) ^ Voltage.GetHashCode();
            }
        }
    }
}
