using ElineApp.common;

namespace ElineApp.access.writer
{
    /// <summary>
    /// Used to write station number in eline platform
    /// </summary>
    internal class StationNumberBlockWriter : IWriter<StationNumberBlock>
    {
        /// <summary>
        /// Write station number on eline platform
        /// </summary>
        /// <param name="stationNumberBlock">Station number and last modifier</param>
        /// <param name="connector">Used connector</param>
        /// <param name="platformId">Eline platform id</param>
        /// <returns>Write result</returns>
        public IResult Write(StationNumberBlock stationNumberBlock, IConnector connector, byte platformId)
        {
            // Data is always 4 bytes, equal to STATION_NUMBER_BLOCK_SIZE, so the reader's size
            // check passes. Bytes 2 and 3 are sent as zero.
            var block = new Block((short)BlockId.StationNumber, new byte[StationNumberBlock.STATION_NUMBER_BLOCK_SIZE]);
            block.Data[0] = stationNumberBlock.StationNumber;
            block.Data[1] = stationNumberBlock.LastWriter;
            try
            {
                connector.WriteBlock(platformId, BlockId.StationNumber, block.GetBytes());
            }
            catch (ConnectorException)
            {
                // Unlike the other writers, this does not attach the exception to the result.
                return new BasicResult(ResultType.Fail) { Message = "Write failed" };
            }
            return new BasicResult(ResultType.Success);
        }
    }
}
