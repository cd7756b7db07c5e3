using ElineApp.common;

namespace ElineApp.access.reader
{
    /// <summary>
    ///  Used to read Eline platform station number
    /// </summary>
    internal class StationNumberBlockReader : IReader
    {
        /// <summary>
        /// Read Eline platform station number
        /// </summary>
        /// <param name="connector">Used Connector</param>
        /// <returns>Station number</returns>
        public IResult Read(IConnector connector)
        {
            var b = connector.GetBlock(BlockId.StationNumber);
            var block = Block.InstanceFromBytes(b, 0);

            // At least 4 data bytes are required, even though only the first two are read.
            if (block.Data.Length < StationNumberBlock.STATION_NUMBER_BLOCK_SIZE)
            {
                return new BasicResult(ResultType.Fail) { Message = "Station Number Block Size is smaller than required" };
            }

            // Bytes 2 and 3 are ignored.
            var stationNumberBlock = new StationNumberBlock
            {
                StationNumber = block.Data[0],
                LastWriter = block.Data[1]
            };
            return new BasicResult(ResultType.Success) { ResultValue = stationNumberBlock };
        }
    }
}
