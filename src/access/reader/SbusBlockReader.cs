/*
 * Reads the S-Bus block and splits its payload into 8-byte records. Each record gives a port id
 * byte at offset 0 and TnDelay and TsDelay as 16-bit values at offsets 2 and 4; the other bytes of
 * a record are not read. The layout matches SbusBlockWriter.
 */
using System.Collections.Generic;
using ElineApp.common;

namespace ElineApp.access.reader
{
    /// <summary>
    /// Used to read Eline platform Sbus configuration
    /// </summary>
    internal class SbusBlockReader : IReader
    {
        /// <summary>
        /// Read Eline platform Subus configuration
        /// </summary>
        /// <param name="connector">Used Connector</param>
        /// <returns>Sbus configuration</returns>
        public IResult Read(IConnector connector)
        {
            var b = connector.GetBlock(BlockId.Sbus);
            var offset = 0;
            var block = Block.InstanceFromBytes(b, offset);

            // Fewer than 8 data bytes holds no full record, so the read fails with a message.
            if (block.Data.Length < SbusBlock.SBUS_BLOCK_SIZE)
            {
                return new BasicResult(ResultType.Fail) { Message = "SBus Block Size is smaller than required" };
            }

            var sbusBlocks = new List<SbusBlock>();
            while (offset < block.Data.Length)
            {
                var sbusBlock = new SbusBlock
                {
                    PortId = block.Data[offset],
                    TnDelay = BitConversionHelper.ToInt16(block.Data, offset + 2),
                    TsDelay = BitConversionHelper.ToInt16(block.Data, offset + 4)
                };
                sbusBlocks.Add(sbusBlock);
                offset += SbusBlock.SBUS_BLOCK_SIZE;
            }
            return new BasicResult(ResultType.Success) { ResultValue = sbusBlocks };
        }
    }
}
