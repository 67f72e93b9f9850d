using System;
using System.Linq;

namespace Caldedex.Vap.Reflib.Exceptions
{
    /// <summary>
    /// Is raised of a timeout from REFLIB occurs
    /// </summary>
    public class ReflibTimeoutException : Exception
    {
        /// <summary>
        /// Carries only a message; no timeout value or inner exception is stored.
        /// </summary>
        public ReflibTimeoutException(string message) : base(message)
        {
        }
    }
}
