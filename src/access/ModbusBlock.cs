namespace ElineApp.access
{
    /// <summary>
    /// Used to handle modbus blocks data
    /// </summary>
    internal class ModbusBlock
    {
        #region Constants

        /// <summary>
        /// Size (in bytes) of a modbus block
        /// </summary>
        public const int MODBUS_BLOCK_SIZE = 28;

        #endregion

        #region Properties

        /// <summary>
        /// Serial Port number
        /// </summary>
        public int PortId { get; set; }

        /// <summary>
        /// Modbus mode
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// Modbus parity
        /// </summary>
        public int Parity { get; set; }

        /// <summary>
        /// Inter-frame-delay
        /// </summary>
        public int InterFrameDelay { get; set; }

        /// <summary>
        /// Inter-char-delay
        /// </summary>
        public int InterCharDelay { get; set; }

        /// <summary>
        /// Address
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// Baudrate of the port in bauds
        /// </summary>
        public int Baudrate { get; set; }

        #endregion

    }
}
