namespace ElineApp.access
{
    /// <summary>
    /// Used to handle port blocks data
    /// </summary>
    internal class PortBlock
    {
        #region Constants

        /// <summary>
        /// Size (in bytes) of a port block
        /// </summary>
        public const int PORT_BLOCK_SIZE = 8;

        #endregion

        #region Properties

        /// <summary>
        /// Serial Port number
        /// </summary>
        public byte PortId { get; set; }

        /// <summary>
        /// Defines if baudrate is witdth autobaud
        /// </summary>
        public bool AutoBaude { get; set; }

        /// <summary>
        /// Defines if port is enabled
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Protocol use by the port
        /// </summary>
        public byte Protocol { get; set; }

        /// <summary>
        /// Baudrate of the port in bauds
        /// </summary>
        public int Baudrate { get; set; }

        #endregion
    }
}
