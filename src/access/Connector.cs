/*
 * Wraps an S-Bus communication session with an eline platform. Connect lazily runs the shared
 * SCommAccess setup and opens a channel whose handle is kept in connection, and every read, write
 * and register method uses that handle, so Connect must run before them. Block and section reads
 * go through GetData, which strips a four-byte prefix whose last byte is the platform id, and
 * WriteBlock builds the same prefix before sending. Driver errors are logged and rethrown as
 * ConnectorException, except in Release and UnloadDriver, which only log them.
 */
using System;
using System.Linq;
using System.Text;
using ElveRo.SCommWrapper;
using log4net;

namespace ElineApp.access
{
    /// <summary>
    /// Define access possibilities with eline platform
    /// </summary>
    internal class Connector : IConnector
    {
        #region Attributes

        private static readonly ILog log = LogManager.GetLogger(typeof(Connector));

        /// <summary>
        /// Length in bytes of platform id
        /// </summary>
        private const int PLATFORM_ID_LENGTH = 4;

        /// <summary>
        /// Channel handle filled by PcdConnectChannel; zero means no open channel, and Connect and
        /// Release use that to decide whether to act.
        /// </summary>
        private uint connection;
        /// <summary>
        /// Shared setup holder; its SComm and OpenData are only usable once Setup has run, which
        /// Connect triggers when IsSetup is false.
        /// </summary>
        private readonly SCommAccess sCommAccess;

        #endregion

        #region Constructor

        public Connector(SCommAccess sCommAccess)
        {
            this.sCommAccess = sCommAccess;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Connect to the platfon using SBus
        /// </summary>
        public void Connect()
        {
            log.Debug("Connect");
            // Setup runs at most once per SCommAccess; if it throws, IsSetup stays false and the
            // next Connect tries again.
            if (!sCommAccess.IsSetup)
            {
                try
                {
                    sCommAccess.Setup();
                }
                catch (SCommErrorException e)
                {
                    log.Error("Exception while setting up scomm", e);
                    throw new ConnectorException(e.Message, e);
                }
            }
            // A nonzero handle means a channel is already open, so repeated Connect calls reuse it
            // instead of opening another.
            if (connection == 0)
            {
                try
                {
                    // OpenData is passed by reference, so any change the driver makes lands in the
                    // shared SCommAccess field; connection receives the new handle.
                    sCommAccess.SComm.PcdConnectChannel(ref connection, ref sCommAccess.OpenData, 0, IntPtr.Zero);
                    sCommAccess.OpenData.DeviceName = string.Empty;
                }
                catch (SCommErrorException e)
                {
                    log.Error("Exception while connecting channel", e);
                    throw new ConnectorException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Release connection to the platfon
        /// </summary>
        public void Release()
        {
            log.DebugFormat("Release connection={0}", connection);
            // The handle goes back to zero only when the disconnect succeeds; after a failure it
            // keeps its value, so a later Connect treats the channel as still open.
            if (connection != 0)
            {
                try
                {
                    sCommAccess.SComm.PcdDisconnectChannel(connection, 0, IntPtr.Zero);
                    connection = 0;
                }
                catch (SCommErrorException e)
                {
                    log.Error("Exception while releasing channel", e);
                }
            }
        }

        /// <summary>
        /// Unload S-Bus driver
        /// </summary>
        public void UnloadDriver()
        {
            // The channel is closed before the driver is unloaded, and an SCommErrorException from
            // either step is only logged.
            Release();
            log.Debug("Unload driver");
            try
            {
                sCommAccess.SComm.PcdComUnloadDrv(true);
            }
            catch (SCommErrorException e)
            {
                log.Error("Exception while unloading driver", e);
            }
        }

        /// <summary>
        /// Get section data
        /// </summary>
        /// <param name="sectionId">Section identifier</param>
        /// <returns>Section data</returns>
        public byte[] GetSection(SectionId sectionId)
        {
            log.Debug(string.Format("Get section {0} (id {1})", sectionId, (uint)sectionId));
            byte platformId;
            // The platform id byte from the prefix is discarded here; only the payload after the
            // prefix is returned.
            return GetData((uint)sectionId, (uint)BlockType.Section, out platformId);
        }

        /// <summary>
        /// Get block data
        /// </summary>
        /// <param name="blockId">Block identifier</param>
        /// <returns>Block data</returns>
        public byte[] GetBlock(BlockId blockId)
        {
            log.Debug(string.Format("Get block {0} (id {1})", blockId, (uint)blockId));
            byte platformId;
            return GetData((uint)blockId, (uint)BlockType.Block, out platformId);
        }

        /// <summary>
        /// Get data for a given id in a given block type
        /// </summary>
        /// <param name="id">Statis id of the data</param>
        /// <param name="blockType">Data block type</param>
        /// <param name="platformId">Platform Id</param>
        /// <returns>Data in given block type</returns>
        private byte[] GetData(uint id, uint blockType, out byte platformId)
        {
            // The 256-byte buffer caps what one read can return. bufferSize is passed by
            // reference, and its value after the call is used as the number of bytes received.
            uint bufferSize = 256;
            var outputBuffer = new byte[bufferSize];
            try
            {
                sCommAccess.SComm.PcdRDBDataStream(connection, blockType, id, ref bufferSize, ref outputBuffer[0], 0, null);
            }
            catch (SCommErrorException e)
            {
                log.Error(string.Format("Exception while reading data (blockType={0} / id={1})", blockType, id), e);
                throw new ConnectorException(e.Message, e);
            }
            // Byte 3 of the response prefix holds the platform id, matching the prefix WriteBlock
            // builds as 0, 0, 0, platformId.
            platformId = outputBuffer[3];
            // Drops the four prefix bytes. For example, a bufferSize of 20 yields bytes 4 to 19,
            // 16 in all; a bufferSize below 4 gives a negative count and an empty result.
            return outputBuffer.Skip(PLATFORM_ID_LENGTH).Take((int)bufferSize - PLATFORM_ID_LENGTH).ToArray();
        }

        /// <summary>
        /// Get platform id
        /// </summary>
        public byte GetPlatformId()
        {
            log.Debug("Get platform id");
            byte platformId;
            // Reads the station number block only for its prefix; the payload is discarded and
            // only the platform id byte is returned.
            GetData((uint)BlockId.StationNumber, (uint)BlockType.Block, out platformId);
            return platformId;
        }

        /// <summary>
        /// Get firmware version
        /// </summary>
        public string GetFwVersion()
        {
            // The system info is split as NUL-separated ASCII fields and the second field is
            // returned, so bytes A, NUL, B, NUL give B; with no NUL at all the result is empty.
            var systemInfo = Encoding.ASCII.GetString(GetSystemInfo()).Split('\0');
            if (systemInfo.Length > 1)
            {
                return systemInfo[1];
            }
            return string.Empty;
        }

        /// <summary>
        /// Get system info
        /// </summary>
        /// <returns></returns>
        private byte[] GetSystemInfo()
        {
            try
            {
                var outputData = new byte[1];
                return sCommAccess.SComm.PcdRdSystemInfo(connection, 10, outputData);
            }
            catch (SCommErrorException e)
            {
                log.Error("Exception while reading system info", e);
                throw new ConnectorException(e.Message, e);
            }
        }

        /// <summary>
        /// Write a block in platform
        /// </summary>
        /// <param name="platformId">Platform Id</param>
        /// <param name="blockId">Block identifier</param>
        /// <param name="data">Block data</param>
        public void WriteBlock(byte platformId, BlockId blockId, byte[] data)
        {
            log.Debug("Write block on eeprom");
            // Prepends the four-byte prefix that GetData strips on read, with the platform id in
            // byte 3. data is a full block, header plus payload, as the writers pass it from
            // Block.GetBytes.
            byte[] fullData = new byte[] { 0, 0, 0, platformId }.Concat(data).ToArray();
            try
            {
                sCommAccess.SComm.PcdWRBDataStream(connection, (uint)BlockType.Block, (uint)blockId, (uint)fullData.Length, fullData, 0, null);
            }
            catch (SCommErrorException e)
            {
                log.Error(string.Format("Exception while writing data (platformid={0} / id={1} / fulldata={2})", platformId, blockId, string.Join(",", fullData)), e);
                throw new ConnectorException(e.Message, e);
            }
        }

        /// <summary>
        /// Read value on a given register address
        /// </summary>
        /// <param name="address">Register address</param>
        public int ReadRegister(uint address)
        {
            log.Debug(string.Format("Read register {0}", address));
            try
            {
                var registerValues = sCommAccess.SComm.PcdRdRTC(connection, 82, address, 1);
                // A null or empty reply raises ConnectorException directly; this is not an
                // SCommErrorException, so the catch below neither logs nor wraps it.
                if (registerValues == null || registerValues.Length == 0)
                {
                    throw new ConnectorException("No registers read");
                }
                return (int)registerValues[0];
            }
            catch (SCommErrorException e)
            {
                log.Error(string.Format("Exception while reading register (address={0})", address), e);
                throw new ConnectorException(e.Message, e);
            }
        }

        #endregion
    }
}
