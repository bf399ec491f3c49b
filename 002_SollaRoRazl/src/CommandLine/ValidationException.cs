/*
 * An exception that carries only a message, which it passes to the base Exception.
 */
using System;

namespace SollaRo.Razl.CommandLine
{
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message)
        {
        }
    }
}
