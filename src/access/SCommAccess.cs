/*
 * Holds the S-Bus driver object and the channel settings that Connector uses. Setup creates the
 * ISComm instance from the application's base directory, fills OpenData, and sets IsSetup only
 * after both steps, so a failed Setup leaves IsSetup false. SComm and OpenData are public fields,
 * and Connector passes OpenData by reference to the driver.
 */
using log4net;
using ElveRo.SCommWrapper;
using System;

namespace ElineApp.access
{
    /// <summary>
    /// Manage S-Bus communication
    /// </summary>
    internal class SCommAccess
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SCommAccess));

        /// <summary>
        /// Set only by a Setup that completes; Connector checks it before its first channel open.
        /// </summary>
        public bool IsSetup { get; private set; }

        public ISComm SComm;
        public tagPCDOPENDATA OpenData;

        public SCommAccess()
        {
            IsSetup = false;
        }

        /// <summary>
        /// Setup access to S-Bus
        /// </summary>
        public void Setup()
        {
            log.Debug("Setup");
            SComm = CSComm.CreateObject(AppDomain.CurrentDomain.BaseDirectory);
            OpenData = LoadOpenData();
            IsSetup = true;
        }

        /// <summary>
        /// Builds fixed channel settings; every value is a literal, and none is read from
        /// configuration.
        /// </summary>
        private static tagPCDOPENDATA LoadOpenData()
        {
            var reqStation = new tagREQSTATION
            {
                //Fdl station
                FdlStation = 0,
                //Sbus station
                SbusStation = 254
            };
            var openData = new tagPCDOPENDATA
            {
                Channel = "S-Bus USB",
                Cpu = 0,
                ReqStation = reqStation,
                bAutoStn = 0,
                Retry = 3,
                bDontClose = false,
                bPguMode = true,
                PhoneNumber = string.Empty,
                CountryCode = 0,
                AreaCode = 0,
                Location = string.Empty,
                bUseDialing = 0,
                DeviceName = string.Empty,
                Port = 6,
                Protocol = 1, 
                TnDelay = 1,
                TsDelay = 0,
                Timeout = 250,
                dwType = 7
            };
            return openData;
        }
    }
}
