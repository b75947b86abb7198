/*
 * Exception type that carries only a message about a code's format.
 */
using System;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Exceptions
{
    public class IncorrectCodeFormatException : Exception
    {
        public IncorrectCodeFormatException(string message) : base(message)
        {

        }
    }
}
