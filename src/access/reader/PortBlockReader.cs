/*
 * Reads the port block and splits its payload into 8-byte records. Port id, autobaud flag, enabled
 * flag and protocol are single bytes, followed by the baudrate as a 4-byte integer at offset 4,
 * matching the layout PortBlockWriter writes.
 */
using System.Collections.Generic;
using ElineApp.common;

namespace ElineApp.access.reader
{
    /// <summary>
    /// Used to read Eline platform ports configuration
    /// </summary>
    internal class PortBlockReader : IReader
    {
        /// <summary>
        /// Read Eline platform ports configuration
        /// </summary>
        /// <param name="connector">Used Connector</param>
        /// <returns>Port blocks</returns>
        public IResult Read(IConnector connector)
        {
            var b = connector.GetBlock(BlockId.Port);
            var offset = 0;
            var block = Block.InstanceFromBytes(b, offset);

            // Fewer than 8 data bytes means not even one port record, so the read fails with a
            // message instead of returning an empty list.
            if(block.Data.Length<PortBlock.PORT_BLOCK_SIZE)
            {
                return new BasicResult(ResultType.Fail) { Message = "Port Block Size is smaller than required" };
            }
            var portBlocks = new List<PortBlock>();
            while(offset<block.Data.Length)
            {
                // Any nonzero flag byte reads as true; the writer stores 1 or 0.
                var portBlock = new PortBlock
                {
                    PortId = block.Data[offset],
                    AutoBaude = block.Data[offset + 1] != 0,
                    Enabled = block.Data[offset + 2] != 0,
                    Protocol = block.Data[offset + 3],
                    Baudrate = BitConversionHelper.ToInt(block.Data, offset + 4),
                };
                portBlocks.Add(portBlock);
                offset += PortBlock.PORT_BLOCK_SIZE;
            }

            return new BasicResult(ResultType.Success) { ResultValue = portBlocks };
        }
    }
}
