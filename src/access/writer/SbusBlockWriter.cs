using ElineApp.common;
using System.Collections.Generic;

namespace ElineApp.access.writer
{
    /// <summary>
    /// Used to write eline platform sbus configuration
    /// </summary>
    internal class SbusBlockWriter : IWriter<List<SbusBlock>>
    {
        /// <summary>
        /// Write Sbus Configuration
        /// </summary>
        /// <param name="sbusBlocks">Eline platform sbus on port configuration</param>
        /// <param name="connector">Used connector</param>
        /// <param name="platformId">Eline platform id</param>
        /// <returns>Write result</returns>
        public IResult Write(List<SbusBlock> sbusBlocks, IConnector connector, byte platformId)
        {
            // Each entry takes 8 bytes; an empty list sends a header-only block.
            var block = new Block((short)BlockId.Sbus, new byte[sbusBlocks.Count * SbusBlock.SBUS_BLOCK_SIZE]);
            var offset = 0u;
            foreach (var sbusBlock in sbusBlocks)
            {
                // Byte 1 and bytes 6-7 of each record are left zero.
                block.Data[offset] = sbusBlock.PortId;
                // Both delays are 16-bit, at bytes 2-3 and 4-5, where SbusBlockReader reads them.
                System.Array.Copy(BitConversionHelper.ToByteArray(sbusBlock.TnDelay), 0, block.Data, offset + 2, 2);
                System.Array.Copy(BitConversionHelper.ToByteArray(sbusBlock.TsDelay), 0, block.Data, offset + 4, 2);
                offset += SbusBlock.SBUS_BLOCK_SIZE;
            }
            try
            {
                connector.WriteBlock(platformId, BlockId.Sbus, block.GetBytes());
            }
            catch (ConnectorException e)
            {
                return new BasicResult(ResultType.Fail) { Exception = e, Message = "Write failed" };
            }
            return new BasicResult(ResultType.Success);
        }
    }
}
