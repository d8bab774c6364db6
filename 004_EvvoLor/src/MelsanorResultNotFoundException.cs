/*
 * Exception type that offers only the base constructors: one with no message and one that takes a
 * message string.
 */
using System;

namespace EvvoLor
{
    public class MelsanorResultNotFoundException : Exception
    {
        public MelsanorResultNotFoundException() : base()
        {
        }

        public MelsanorResultNotFoundException(string message) : base(message)
        {
        }
    }
}
