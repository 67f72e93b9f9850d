/*
 * Exception type whose constructor passes only its message to the base Exception.
 */
using System;

namespace Caldedex.Vap.Runtime.BLL.Exceptions
{
    public class InvalidQueryStringException : Exception
    {
        public InvalidQueryStringException(string message, params string[] parametes)
            : base(message)
        {

        }
    }
}
