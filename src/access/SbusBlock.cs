namespace ElineApp.access
{
    /// <summary>
    /// Used to handle sbus blocks data
    /// </summary>
    internal class SbusBlock
    {
        #region Constants

        /// <summary>
        /// Size (in bytes) of a sbus block
        /// </summary>
        public const int SBUS_BLOCK_SIZE = 8;

        #endregion

        #region Properties

        /// <summary>
        /// Serial Port number
        /// </summary>
        public byte PortId { get; set; }

        /// <summary>
        /// Tn delay in milliseconds
        /// </summary>
        public short TnDelay { get; set; }

        /// <summary>
        /// Ts delay in milliseconds
        /// </summary>
        public short TsDelay { get; set; }

        #endregion
    }
}
