using System;

namespace Telbetra.Framework.Validation
{
    /// <summary>
    /// Thrown when a validation cannot be set up.
    /// </summary>
    public class ValidationException : Exception
    {
        public ValidationException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
