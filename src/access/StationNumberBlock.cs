namespace ElineApp.access
{
    /// <summary>
    /// Used to handle station number blocks data
    /// </summary>
    internal class StationNumberBlock
    {
        #region Constants

        /// <summary>
        /// Size (in bytes) of a station number block
        /// </summary>
        public const int STATION_NUMBER_BLOCK_SIZE = 4;

        #endregion

        #region Properties

        /// <summary>
        /// Station number
        /// </summary>
        public byte StationNumber { get; set; }

        /// <summary>
        /// Second data byte of the block, written by StationNumberBlockWriter and returned as read
        /// by StationNumberBlockReader.
        /// </summary>
        public byte LastWriter { get; set; }

        #endregion
    }
}
