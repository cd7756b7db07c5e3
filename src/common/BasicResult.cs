/*
 * Carries a command's outcome: the result type given at construction, plus an optional message,
 * exception and value.
 */
using System;

namespace ElineApp.common
{
    class BasicResult : IResult
    {
        public BasicResult(ResultType type)
        {
            Type = type;
        }

        public ResultType Type { get; set; }

        public Exception Exception { get; set; }

        public String Message { get; set; }

        public Object ResultValue { get; set; }
    }
}
