using System;

namespace Caldedex.Vap.Runtime.BLL.Exceptions
{
    /// <summary>
    /// Raised when input for a calculation or search is missing or invalid; the program shows its
    /// message as a warning and keeps running.
    /// </summary>
    public class ValidationException : Exception
    {
        public ValidationException(string message)
            : base(message)
        {
        }
    }
}
