/*
 * Writes the Device.Port settings from the context to the connected device, as read-modify-write.
 * Each block list is read from the device, the relevant entry is patched from the model, and the
 * whole list is written back. Before any write, the firmware version and the platform id are
 * checked. The port block is always written. The Sbus, Modbus and station number blocks are
 * written only when their DownloadParameters flags are set. The connector is released on every
 * path.
 */
using System.Collections.Generic;
using System.Linq;
using ElineApp.access;
using ElineApp.access.reader;
using ElineApp.access.writer;
using ElineApp.common;
using ElineApp.model;
using log4net;
using System;


namespace ElineApp.commands
{
    /// <summary>
    /// Flags choosing which optional blocks get written. The port block is written regardless of
    /// these flags.
    /// </summary>
    class DownloadParameters
    {
        public bool WriteStation { get; set; }
        public bool WriteSbus { get; set; }
        public bool WriteModbus { get; set; }
    }

    class WritePortConfigurationCommand : ICommand
    {
        /// <summary>
        /// Set once in the constructor, so one instance always writes the same set of blocks.
        /// </summary>
        private readonly DownloadParameters parameters;
        private static readonly ILog log = LogManager.GetLogger(typeof(WritePortConfigurationCommand));
        private readonly PortBlockReader portBlockReader = new PortBlockReader();
        private readonly PortBlockWriter portBlockWriter = new PortBlockWriter();
        private readonly SbusBlockReader sbusBlockReader = new SbusBlockReader();
        private readonly SbusBlockWriter sbusBlockWriter = new SbusBlockWriter();
        private readonly ModbusBlockReader modbusBlockReader = new ModbusBlockReader();
        private readonly ModbusBlockWriter modbusBlockWriter = new ModbusBlockWriter();
        private readonly StationNumberBlockReader stationNumberBlockReader = new StationNumberBlockReader();
        private readonly StationNumberBlockWriter stationNumberBlockWriter = new StationNumberBlockWriter();


        public WritePortConfigurationCommand(DownloadParameters parameters)
        {
            this.parameters = parameters;
        }
        public bool CanExecute()
        {
            return true;
        }

        public IResult Execute(IContext context)
        {
            log.Debug("Write port configuration");

            // verify context
            var commContext = context as CommunicationContext;
            if (commContext == null)
            {
                return new BasicResult(ResultType.Fail) { Message = "Wrong Context" };
            }

            // The settings to write come from Device.Port, so a Device is required.
            if (commContext.Device == null)
            {
                return new BasicResult(ResultType.Fail) { Message = "No Device to write" };
            }
            var port = commContext.Device.Port;
            try
            {
                // Connect is inside the try so the finally block can release the connector on any
                // failure.
                commContext.Connector.Connect();

                // Check supported FW version
                var fwVersion = commContext.Connector.GetFwVersion();


                // The same check as the read command: "Debug" bypasses it, and anything below
                // MIN_SUPORTED_FW_VERSION fails.
                if ("Debug" != fwVersion && !(FirmwareVersionHelper.IsLargerOrEqual(FirmwareVersionHelper.MIN_SUPORTED_FW_VERSION, fwVersion) ))
                {
                    return new BasicResult(ResultType.Fail) { Message = String.Format("FW version '{0}' not supported [min '{1}']",
                        fwVersion, FirmwareVersionHelper.MIN_SUPORTED_FW_VERSION) };
                }


                // Check PlatformId
                var platformId = commContext.Connector.GetPlatformId();
                // Only ids listed in Device.SupportedPlatformIds are accepted. The same id is
                // passed to every writer below.
                if (!(Device.SupportedPlatformIds.Contains(platformId)))
                {
                    return new BasicResult(ResultType.Fail) { Message = string.Format("Platform Id {0} not supported", platformId) };
                }


                //read port block
                var result = portBlockReader.Read(commContext.Connector);
                if (result.Type != ResultType.Success)
                { // Something went wrong
                    return result;
                }

                var portBlocks = (List<PortBlock>)result.ResultValue;
                // If no block is enabled this is null, and PortToPortBlock throws, ending in the
                // generic "Connection Error" result.
                var enabledPortBlock = portBlocks.FirstOrDefault(b => b.Enabled);

                // Set properties
                PortConversionHelper.PortToPortBlock(port, enabledPortBlock);

                // write port blocks
                result = portBlockWriter.Write(portBlocks, commContext.Connector, platformId);
                if (result.Type != ResultType.Success)
                { // Something went wrong
                    return result;
                }

                // write sbus block
                if (parameters.WriteSbus)
                {
                    result = sbusBlockReader.Read(commContext.Connector);
                    if (result.Type != ResultType.Success)
                    { // Something went wrong
                        return result;
                    }
                    var sbusBlocks = (List<SbusBlock>)result.ResultValue;
                    // Picks the Sbus block of the enabled port by its PortId, matching how the
                    // read command selects it.
                    var sbusBlock = sbusBlocks.FirstOrDefault(b => b.PortId == enabledPortBlock.PortId);

                    PortConversionHelper.PortToSbusBlock(port, sbusBlock);

                    result = sbusBlockWriter.Write(sbusBlocks, commContext.Connector, platformId);
                    if (result.Type != ResultType.Success)
                    { // Something went wrong
                        return result;
                    }
                }


                // write modbus block
                if (parameters.WriteModbus)
                {
                    result = modbusBlockReader.Read(commContext.Connector);
                    if (result.Type != ResultType.Success)
                    { // Something went wrong
                        return result;
                    }

                    var modbusBlocks = (List<ModbusBlock>)result.ResultValue;
                    // Like the read command, this patches only the first Modbus block.
                    var modbusBlock = modbusBlocks.FirstOrDefault();

                    PortConversionHelper.PortToModbusBlock(port, modbusBlock);
                    result = modbusBlockWriter.Write(modbusBlocks, commContext.Connector, platformId);
                    if (result.Type != ResultType.Success)
                    { // Something went wrong
                        return result;
                    }
                }

                // write station number block
                if (parameters.WriteStation)
                {
                    result = stationNumberBlockReader.Read(commContext.Connector);
                    if (result.Type != ResultType.Success)
                    { // Something went wrong
                        return result;
                    }
                    // This reader returns one block, not a list, and the writer takes it directly.
                    var stationNumberBlock = (StationNumberBlock)result.ResultValue;

                    PortConversionHelper.PortToStationNumberBlock(port, stationNumberBlock);
                    result = stationNumberBlockWriter.Write(stationNumberBlock, commContext.Connector, platformId);
                    if (result.Type != ResultType.Success)
                    { // Something went wrong
                        return result;
                    }
                }
            }
            catch (ConnectorException e)
            {
                log.Error("Exception in write port configuration", e);
                // The connector error's message reaches the caller. Other exceptions get the fixed
                // "Connection Error" message.
                return new BasicResult(ResultType.Fail) { Exception = e, Message = e.Message};
            }
            catch (Exception e)
            {
                log.Error("Connection Error", e);
                return new BasicResult(ResultType.Fail) { Message = "Connection Error" };
            }
            finally
            {
                commContext.Connector.Release();
            }
            // Returns the same port object whose settings were written.
            return new BasicResult(ResultType.Success) { ResultValue = port };
        }
    }
}
