/*
 * Writes an exception's full text, with stack trace, to standard error.
 */
using System;

namespace GALLEZA.Core.Logging
{
    public static class Log
    {
        public static void Error(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}
