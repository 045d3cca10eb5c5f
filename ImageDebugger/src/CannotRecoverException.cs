/*
 * Exception type with the three usual constructors: none, a message, or a message with an inner
 * exception.
 */
using System;

namespace ImageDebugger;

public class CannotRecoverException : Exception
{
    public CannotRecoverException()
    {
    }

    public CannotRecoverException(string message) : base(message)
    {
    }

    public CannotRecoverException(string message, Exception inner) : base(message, inner)
    {
    }
}
