/*
 * Writes a value of type T through a connector for a platform, returning an IResult; contravariant
 * in T.
 */
using ElineApp.common;

namespace ElineApp.access.writer
{
    interface IWriter<in T>
    {
        IResult Write(T toWrite, IConnector connector, byte platformId);
    }
}
