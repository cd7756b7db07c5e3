/*
 * Reads a connected device's communication settings into a CommunicationPort. It connects, checks
 * the firmware version, then reads the port, Sbus, Modbus and station number blocks in that order,
 * and finally one register for the station number selection. Each value is copied through
 * PortConversionHelper. The first reader result that is not Success is returned unchanged.
 * Exceptions become Fail results, and the connector is released on every path.
 */
using System.Linq;
using ElineApp.access;
using ElineApp.access.reader;
using ElineApp.common;
using ElineApp.model;
using ElineApp.model.validation;
using log4net;
using System;
using System.Collections.Generic;

namespace ElineApp.commands
{
    internal class ReadPortConfigurationCommand : ICommand
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ReadPortConfigurationCommand));

        /// <summary>
        /// The readers are created once per command instance and reused on each Execute.
        /// </summary>
        private readonly PortBlockReader portBlockReader = new PortBlockReader();
        private readonly SbusBlockReader sbusBlockReader = new SbusBlockReader();
        private readonly ModbusBlockReader modbusBlockReader = new ModbusBlockReader();
        private readonly StationNumberBlockReader stationNumberBlockReader = new StationNumberBlockReader();

        public bool CanExecute()
        {
            return true;
        }

        public IResult Execute(IContext context)
        {
            log.Debug("Read port configuration");


            // verify context
            var commContext = context as CommunicationContext;
            if (commContext == null)
            {
                // Returns before any connector call, so nothing needs releasing.
                return new BasicResult(ResultType.Fail) { Message = "Wrong Context" };
            }

            // Create configuration object
            CommunicationPort port = null;
            // Reusing the device's existing port means the values read overwrite the model the
            // caller already holds, and a failure partway leaves it partly updated. A new port
            // starts from the CommunicationPort defaults.
            if (commContext.Device != null && commContext.Device.Port != null)
            {
                port = commContext.Device.Port;
            }
            else
            {
                port = new CommunicationPort();
            }


            try
            {
                // Connect is inside the try so the finally block releases the connector even if
                // Connect throws.
                commContext.Connector.Connect();

                // Check supported FW version
                var fwVersion = commContext.Connector.GetFwVersion();


                // The string "Debug" skips the check. IsLargerOrEqual(reference, test) is true
                // when test is at least the reference, so "1.07.17" is rejected and "1.07.18"
                // passes.
                if ("Debug" != fwVersion && ! (FirmwareVersionHelper.IsLargerOrEqual(FirmwareVersionHelper.MIN_SUPORTED_FW_VERSION, fwVersion) ))
                {
                    // Returning from inside the try still runs the finally block, which releases
                    // the connector.
                    return new BasicResult(ResultType.Fail) { Message = String.Format("FW version '{0}' not supported [min '{1}']",
                        fwVersion, FirmwareVersionHelper.MIN_SUPORTED_FW_VERSION) };
                }


                //read port block
                var result = portBlockReader.Read(commContext.Connector);
                if (result.Type != ResultType.Success)
                { // Something went wrong
                    return result;
                }
                var portBlocks = (List<PortBlock>)result.ResultValue;
                // Only the first enabled block is used. If none is enabled, portBlock is null and
                // the next call throws, which ends as the generic "Connection Error" result.
                var portBlock = portBlocks.FirstOrDefault(b => b.Enabled);
                // Set properties
                PortConversionHelper.PortBlockToPort(portBlock, port);

                // read sbus block
                result = sbusBlockReader.Read(commContext.Connector);
                if (result.Type != ResultType.Success)
                { // Something went wrong
                    return result;
                }
                // The Sbus block is matched to the enabled port by PortId, so the port block must
                // be read before this one.
                PortConversionHelper.SbusBlockToPort(((List<SbusBlock>)result.ResultValue).FirstOrDefault(b => b.PortId == portBlock.PortId), port);

                // read modbus block
                result = modbusBlockReader.Read(commContext.Connector);
                if (result.Type != ResultType.Success)
                { // Something went wrong
                    return result;
                }
                // Modbus settings come from the first block, whichever port it belongs to.
                PortConversionHelper.ModbusBlockToPort(((List<ModbusBlock>)result.ResultValue).FirstOrDefault(), port);

                // read station number block
                result = stationNumberBlockReader.Read(commContext.Connector);
                if (result.Type != ResultType.Success)
                { // Something went wrong
                    return result;
                }
                // This reader returns a single block, not a list.
                PortConversionHelper.StationNumberBlockToPort(((StationNumberBlock)result.ResultValue), port);

                // read station number selection 
                PortConversionHelper.StationNumberSelectionToPort(commContext.Connector.ReadRegister(627), port);
            }
            catch (ConnectorException e)
            {
                log.Error("Exception in read port", e);
                return new BasicResult(ResultType.Fail) { Exception = e, Message = e.Message };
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

            // The result value is the port itself, not a Device.
            return new BasicResult(ResultType.Success) { ResultValue = port };
        }
    }
}
