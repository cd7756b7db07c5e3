/*
 * Device access contract covering connection and driver lifecycle, reading sections, blocks,
 * registers, platform id and firmware version, and writing blocks for a given platform id.
 */
using System;

namespace ElineApp.access
{
    interface IConnector
    {
        void Connect();
        void Release();
        void UnloadDriver();
        byte[] GetSection(SectionId sectionId);
        byte[] GetBlock(BlockId blockId);
        byte GetPlatformId();
        string GetFwVersion();
        void WriteBlock(byte platformId, BlockId blockId, byte[] data);
        int ReadRegister(UInt32 address);
    }
}
