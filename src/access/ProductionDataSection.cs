namespace ElineApp.access
{
    /// <summary>
    /// Used to handle production data section
    /// </summary>
    internal class ProductionDataSection
    {
        #region Propeties

        /// <summary>
        /// Asn
        /// </summary>
        public string Asn { get; set; }

        /// <summary>
        /// Hardware version of the eline platform (similar to asn numberbut updatable more easily)
        /// </summary>
        public string HwVersion { get; set; }

        /// <summary>
        /// Fabrication date
        /// </summary>
        public string FabricationDate { get; set; }

        /// <summary>
        /// Info 4636 (type of power supply)
        /// </summary>
        public string Info4636 { get; set; }

        /// <summary>
        /// Serial number
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Production information
        /// </summary>
        public string ProductionInformation { get; set; }

        /// <summary>
        /// Version of the firmware
        /// </summary>
        public string FwVersion { get; set; }

        /// <summary>
        /// Version of the booter
        /// </summary>
        public string BooterVerstion { get; set; }

        /// <summary>
        /// Version of the eeprom
        /// </summary>
        public string EepromVersion { get; set; }

        #endregion
    }
}
