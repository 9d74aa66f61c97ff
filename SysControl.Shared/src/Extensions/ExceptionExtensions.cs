/*
 * Formats an exception's source, message and inner exception as text for rethrown exceptions.
 */
using System;

namespace SysControl.Shared.Extensions
{
    public static class ExceptionExtensions
    {
        public static string HandleMessage(this Exception exception)
        {
            var source = exception.Source;
            var message = exception.Message;
            var innerException = exception.InnerException != null ?
                                    exception.InnerException.ToString() : "Null";

            // The verbatim string keeps its line breaks and the leading spaces of the continuation
            // lines in the output.
            return $@"Source: {source}
                            Message: {message}
                            InnerException: {innerException}";
        }
    }
}
