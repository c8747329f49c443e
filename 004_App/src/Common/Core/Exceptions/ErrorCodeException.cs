using System;

namespace Common.Core.Exceptions
{
    /// <summary>
    /// A failure that carries the error code the registration server gave.
    /// </summary>
    public class ErrorCodeException : Exception
    {
        public ErrorCodeException(int errorCode)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }
}
