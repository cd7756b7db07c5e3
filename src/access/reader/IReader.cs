/*
 * Reads through a supplied connector and returns the outcome as an IResult.
 */
using ElineApp.common;

namespace ElineApp.access.reader
{
    interface IReader
    {
        IResult Read(IConnector connector);
    }
}
