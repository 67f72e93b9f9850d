/*
 * An Exception subclass that only passes a message to its base.
 */
using System;

namespace Caldedex.Vap.Calculation.Exceptions
{
	public class CalculationException : Exception
	{
		public CalculationException(string message)
			: base(message)
		{
		}
	}
}
