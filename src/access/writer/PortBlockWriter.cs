/*
 * Serialises port settings into one port block of 8-byte records and writes it with the given
 * platform id, mirroring the layout PortBlockReader parses. A ConnectorException becomes a Fail
 * result with the exception attached.
 */
using System.Collections.Generic;
using ElineApp.common;

namespace ElineApp.access.writer
{
    /// <summary>
    /// Used to write eline platform ports configuration
    /// </summary>
    internal class PortBlockWriter : IWriter<List<PortBlock>>
    {
        /// <summary>
        /// Write ports configuration
        /// </summary>
        /// <param name="ports">Eline platform ports configuration</param>
        /// <param name="connector">Used connector</param>
        /// <param name="platformId">Eline platform id</param>
        /// <returns>Write result</returns>
        public IResult Write(List<PortBlock> ports, IConnector connector, byte platformId)
        {
            // One 8-byte record per port: with three ports the data is 24 bytes and the header
            // length field is 28.
            var block = new Block((short)BlockId.Port, new byte[ports.Count*PortBlock.PORT_BLOCK_SIZE]);
            
            var offset = 0u;
            foreach (var port in ports)
            {
                block.Data[offset] = port.PortId;
                // Flags are stored as 1 or 0; the reader treats any nonzero byte as true.
                block.Data[offset + 1] = (byte)(port.AutoBaude ? 1 : 0); 
                block.Data[offset + 2] = (byte)(port.Enabled ? 1 : 0);
                block.Data[offset + 3] = port.Protocol;
                // Bytes offset+4 to offset+7 carry the baudrate.
                System.Array.Copy(BitConversionHelper.ToByteArray(port.Baudrate), 0, block.Data, offset + 4, 4);
                offset += PortBlock.PORT_BLOCK_SIZE;
            }
            try
            {
                connector.WriteBlock(platformId, BlockId.Port, block.GetBytes());
            }
            catch (ConnectorException e)
            {
                return new BasicResult(ResultType.Fail) { Exception = e, Message = "Write failed" };
            }
            return new BasicResult(ResultType.Success);
        }
    }
}
