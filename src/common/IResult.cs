/*
 * Outcome of an operation: success, fail or cancel, plus an optional exception, a message and an
 * untyped result value.
 */
using System;

namespace ElineApp.common
{
    interface IResult
    {
        ResultType Type { get; set; }
        Exception Exception { get; set; }
        string Message { get; set; }
        Object ResultValue { get; set; }
    }
    enum ResultType
    {
        Success,
        Fail,
        Cancel
    }
}
