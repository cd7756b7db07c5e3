/*
 * xUnit builds a new instance for every test, so each test starts from its own SCommAccess,
 * connector and device. The helpers read into a separate port, write with all three block flags on
 * or off together, and fetch a raw block between Connect and Release. That lets a test compare
 * what was written against a fresh read of the platform. Tests change the platform's firmware,
 * platform id, attachment or blocks before running a command to reach each failure path.
 */
using System.Linq;
using ElineApp.access;
using ElineApp.access.reader;
using ElineApp.commands;
using ElineApp.common;
using ElineApp.model;
using ElveRo.SCommWrapper;
using Xunit;

namespace ElineApp.Tests
{
    /// <summary>
    /// Runs the commands through the project's own Connector and SCommAccess, over the platform
    /// stand-in from stubs/.
    /// </summary>
    public class PortConfigurationTests
    {
        private readonly CSComm platform;
        private readonly CommunicationContext context;

        public PortConfigurationTests()
        {
            var sCommAccess = new SCommAccess();
            sCommAccess.Setup();
            // The cast reaches the platform object behind SCommAccess, so tests can alter it
            // directly.
            platform = (CSComm)sCommAccess.SComm;
            context = new CommunicationContext
            {
                Connector = new Connector(sCommAccess),
                Device = new Device { Port = new CommunicationPort() }
            };
        }

        private IResult Read(CommunicationPort port)
        {
            // Uses the shared connector but a device around the given port, so a read can land in
            // a fresh port instead of the edited one.
            return new ReadPortConfigurationCommand().Execute(new CommunicationContext { Connector = context.Connector, Device = new Device { Port = port } });
        }

        private IResult Write(bool all)
        {
            // All three flags take one value, so Write(false) leaves every flagged block alone and
            // Write(true) writes them all.
            var parameters = new DownloadParameters { WriteSbus = all, WriteModbus = all, WriteStation = all };
            return new WritePortConfigurationCommand(parameters).Execute(context);
        }

        private byte[] RawBlock(BlockId blockId)
        {
            // GetBlock only works on an open connection; after UnloadDriver it throws
            // ConnectorException, as a later test checks.
            context.Connector.Connect();
            var data = context.Connector.GetBlock(blockId);
            context.Connector.Release();
            return data;
        }

        private void Edit(CommunicationPort port)
        {
            port.Protocol.Select(1);
            port.AutoBaud.Value = true;
            port.BaudRate.Select(57600);
            port.Parity.Select(3);
            port.StationNumber.Value = 7;
            port.TnDelay.Value = 20;
            port.TsDelay.Value = 30;
        }

        [Fact]
        public void ReadFillsThePortFromTheEnabledPortsBlocks()
        {
            // ResultValue is the context's own port object, filled in place with the values stored
            // for the enabled port.
            var result = new ReadPortConfigurationCommand().Execute(context);

            Assert.Equal(ResultType.Success, result.Type);
            var port = context.Device.Port;
            Assert.Same(port, result.ResultValue);
            Assert.Equal("Modbus", port.Protocol.SelectedItem.Id);
            Assert.Equal(38400u, port.BaudRate.Value);
            Assert.False(port.AutoBaud.Value);
            Assert.Equal("8N2", port.Parity.SelectedItem.Id);
            Assert.Equal(42u, port.StationNumber.Value);
            Assert.Equal(3u, port.TnDelay.Value);
            Assert.Equal(4u, port.TsDelay.Value);
            Assert.Equal("Manual", port.StationNumberSelection.SelectedItem.Id);
        }

        [Fact]
        public void WriteStoresTheEditsAndKeepsTheOtherPort()
        {
            Edit(context.Device.Port);

            Assert.Equal(ResultType.Success, Write(true).Type);

            var port = new CommunicationPort();
            // Reading into a new port makes the asserts check what the platform stored, not the
            // edited object.
            Assert.Equal(ResultType.Success, Read(port).Type);
            Assert.Equal("Sbus", port.Protocol.SelectedItem.Id);
            Assert.True(port.AutoBaud.Value);
            Assert.Equal(57600u, port.BaudRate.Value);
            Assert.Equal("8N1", port.Parity.SelectedItem.Id);
            Assert.Equal(7u, port.StationNumber.Value);
            Assert.Equal(20u, port.TnDelay.Value);
            Assert.Equal(30u, port.TsDelay.Value);
            // Header, the untouched port 0, then port 1 as edited: Sbus, auto-baud, 57600.
            Assert.Equal(new byte[] { 3, 16, 0, 20, 0, 1, 0, 1, 0, 0, 0x25, 0x80, 1, 1, 1, 1, 0, 0, 0xE1, 0 }, RawBlock(BlockId.Port));
            // Only the first record after the header is compared, checking that the other port's
            // Sbus record is unchanged.
            Assert.Equal(new byte[] { 0, 0, 0, 5, 0, 6, 0, 0 }, RawBlock(BlockId.Sbus).Skip(4).Take(8));
        }

        [Fact]
        public void ProductionDataSectionReaderFillsItsFields()
        {
            // The reader is called directly, not through a command, so the test opens the
            // connection itself.
            context.Connector.Connect();
            var result = new ProductionDataSectionReader().Read(context.Connector);

            var section = (ProductionDataSection)result.ResultValue;
            Assert.Equal("PCD1", section.Asn);
            Assert.Equal("010AB2", section.SerialNumber);
            Assert.Equal("1.3", section.EepromVersion);
        }

        [Fact]
        public void UnloadDriverReleasesTheChannelSoTheNextReadConnectsAgain()
        {
            context.Connector.Connect();

            // Unloading drops the open channel, so a bare GetBlock throws, yet a command still
            // succeeds because it connects again.
            context.Connector.UnloadDriver();

            Assert.Throws<ConnectorException>(() => context.Connector.GetBlock(BlockId.Port));
            Assert.Equal(ResultType.Success, new ReadPortConfigurationCommand().Execute(context).Type);
        }

        [Fact]
        public void FirmwareBelowTheMinimumIsRefusedUnlessDebug()
        {
            // This version is one step below the minimum named in the message; read and write
            // refuse it with the same text, and the version Debug passes the check.
            platform.FirmwareVersion = "1.07.17";
            const string message = "FW version '1.07.17' not supported [min '1.07.18']";
            Assert.Equal(message, new ReadPortConfigurationCommand().Execute(context).Message);
            Assert.Equal(message, Write(true).Message);

            platform.FirmwareVersion = "Debug";
            Assert.Equal(ResultType.Success, new ReadPortConfigurationCommand().Execute(context).Type);
        }

        [Fact]
        public void UnsupportedPlatformIdIsRefusedOnWriteOnly()
        {
            platform.PlatformId = 4;
            var before = RawBlock(BlockId.Port);
            Edit(context.Device.Port);

            // The write fails before the port block changes, and a read still succeeds, so only
            // writes check the platform id.
            var result = Write(true);

            Assert.Equal(ResultType.Fail, result.Type);
            Assert.Equal("Platform Id 4 not supported", result.Message);
            Assert.Equal(before, RawBlock(BlockId.Port));
            Assert.Equal(ResultType.Success, Read(new CommunicationPort()).Type);
        }

        [Theory]
        [InlineData((uint)BlockId.Port, "Port Block Size is smaller than required")]
        [InlineData((uint)BlockId.Sbus, "SBus Block Size is smaller than required")]
        [InlineData((uint)BlockId.Modbus, "Modbus Block Size is smaller than required")]
        [InlineData((uint)BlockId.StationNumber, "Station Number Block Size is smaller than required")]
        public void BlockShorterThanOneRecordFails(uint blockId, string message)
        {
            // Whichever block is cut shorter than one record, the read fails with that block's own
            // message.
            platform.SetStream(22, blockId, new byte[] { 0, 0, 0, 7, 1, 1, 1 });

            var result = new ReadPortConfigurationCommand().Execute(context);

            Assert.Equal(ResultType.Fail, result.Type);
            Assert.Equal(message, result.Message);
        }

        [Fact]
        public void NoPlatformAttachedFailsWithTheConnectorException()
        {
            platform.Attached = false;

            // Connecting fails, and the result carries the ConnectorException that wraps the
            // platform's error, with its message as the result message.
            var result = new ReadPortConfigurationCommand().Execute(context);

            Assert.Equal(ResultType.Fail, result.Type);
            Assert.IsType<ConnectorException>(result.Exception);
            Assert.IsType<SCommErrorException>(result.Exception.InnerException);
            Assert.Equal(result.Exception.Message, result.Message);
        }

        [Fact]
        public void WriteLeavesBlocksWhoseFlagIsFalse()
        {
            Edit(context.Device.Port);

            Assert.Equal(ResultType.Success, Write(false).Type);

            var port = new CommunicationPort();
            Read(port);
            // The baud rate shows the edit because the port block is written whatever the flags.
            // Parity, station number and delays keep their preset values, so their blocks were
            // skipped.
            Assert.Equal(57600u, port.BaudRate.Value);
            Assert.Equal("8N2", port.Parity.SelectedItem.Id);
            Assert.Equal(42u, port.StationNumber.Value);
            Assert.Equal(3u, port.TnDelay.Value);
            Assert.Equal(4u, port.TsDelay.Value);
        }
    }
}
