/*
 * Reads the Modbus block from the platform and splits its payload into 28-byte records, one
 * ModbusBlock per record. Each record holds seven 4-byte integers in the order PortId, Mode,
 * Parity, InterFrameDelay, InterCharDelay, Address, Baudrate, the same layout ModbusBlockWriter
 * produces.
 */
using System.Collections.Generic;
using ElineApp.common;

namespace ElineApp.access.reader
{
    /// <summary>
    /// Used to read Eline platform Modbus configuration
    /// </summary>
    internal class ModbusBlockReader : IReader
    {
        /// <summary>
        /// Read Eline platform Modbus configuration
        /// </summary>
        /// <param name="connector">Used Connector</param>
        /// <returns>Modbus blocks (port specif)</returns>
        public IResult Read(IConnector connector)
        {
            var b = connector.GetBlock(BlockId.Modbus);
            var offset = 0;
            // The payload from GetBlock starts with its own block header, and its length field
            // counts that header, so a value of 60 gives 56 data bytes, which is two records.
            var block = Block.InstanceFromBytes(b, offset);

            // A payload shorter than one record fails before any parsing; longer payloads are
            // walked in steps of 28 from offset 0.
            if(block.Data.Length<ModbusBlock.MODBUS_BLOCK_SIZE)
            {
                return new BasicResult(ResultType.Fail) { Message = "Modbus Block Size is smaller than required" };
            }

            var modbusBlocks = new List<ModbusBlock>();
            // offset is reused here as a position within block.Data, not within the raw bytes.
            while (offset < block.Data.Length)
            {
                var modbusBlock = new ModbusBlock
                {
                    PortId = BitConversionHelper.ToInt(block.Data, offset),
                    Mode = BitConversionHelper.ToInt(block.Data, offset + 4),
                    Parity = BitConversionHelper.ToInt(block.Data, offset + 8),
                    InterFrameDelay = BitConversionHelper.ToInt(block.Data, offset + 12),
                    InterCharDelay = BitConversionHelper.ToInt(block.Data, offset + 16),
                    Address = BitConversionHelper.ToInt(block.Data, offset + 20),
                    Baudrate = BitConversionHelper.ToInt(block.Data, offset + 24)
                };
                modbusBlocks.Add(modbusBlock);
                offset += ModbusBlock.MODBUS_BLOCK_SIZE;
            }
            return new BasicResult(ResultType.Success) { ResultValue = modbusBlocks };
        }
    }
}
