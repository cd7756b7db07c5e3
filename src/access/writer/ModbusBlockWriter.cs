/*
 * Serialises a list of Modbus settings into one Modbus block and sends it through the connector,
 * using the 28-byte, seven-integer record layout that ModbusBlockReader parses. A driver failure
 * that surfaces as ConnectorException becomes a Fail result carrying the exception, while other
 * exceptions propagate.
 */
using System.Collections.Generic;
using ElineApp.common;

namespace ElineApp.access.writer
{
    /// <summary>
    /// Used to write modbus configuration in plateform
    /// </summary>
    internal class ModbusBlockWriter : IWriter<List<ModbusBlock>>
    {
        /// <summary>
        /// Write Modbus Configuration
        /// </summary>
        /// <param name="modbusBlocks">Modbus Configuration</param>
        /// <param name="connector">Used connector</param>
        /// <param name="platformId">Eline platform id</param>
        /// <returns>Write result</returns>
        public IResult Write(List<ModbusBlock> modbusBlocks, IConnector connector, byte platformId)
        {
            // Data is sized to exactly one record per entry, and the Block constructor records
            // that size in the header. Two entries give 56 data bytes, a header length field of 60
            // and a 60-byte block; an empty list writes a header only.
            var block = new Block((short)BlockId.Modbus, new byte[modbusBlocks.Count * ModbusBlock.MODBUS_BLOCK_SIZE]);

            var offset = 0u;
            foreach (var modbusBlock in modbusBlocks)
            {
                // Each field takes 4 bytes at a fixed offset in the record, in the order the
                // reader expects.
                System.Array.Copy(BitConversionHelper.ToByteArray(modbusBlock.PortId), 0, block.Data, offset, 4);
                System.Array.Copy(BitConversionHelper.ToByteArray(modbusBlock.Mode), 0, block.Data, offset + 4, 4);
                System.Array.Copy(BitConversionHelper.ToByteArray(modbusBlock.Parity), 0, block.Data, offset + 8, 4);
                System.Array.Copy(BitConversionHelper.ToByteArray(modbusBlock.InterFrameDelay), 0, block.Data, offset + 12, 4);
                System.Array.Copy(BitConversionHelper.ToByteArray(modbusBlock.InterCharDelay), 0, block.Data, offset + 16, 4);
                System.Array.Copy(BitConversionHelper.ToByteArray(modbusBlock.Address), 0, block.Data, offset + 20, 4);
                System.Array.Copy(BitConversionHelper.ToByteArray(modbusBlock.Baudrate), 0, block.Data, offset + 24, 4);
                offset += ModbusBlock.MODBUS_BLOCK_SIZE;
            }
            try
            {
                // GetBytes yields header plus data, and WriteBlock then prepends the prefix
                // carrying the platform id.
                connector.WriteBlock(platformId, BlockId.Modbus, block.GetBytes());
            }
            catch (ConnectorException e)
            {
                return new BasicResult(ResultType.Fail) { Exception = e, Message = "Write failed" };
            }
            return new BasicResult(ResultType.Success);
        }
    }
}
