/*
 * Round-trips an edited device through Serializer and Deserializer by way of a temporary file, and
 * checks that a file in another layout is refused. Each test deletes its file in a finally block,
 * so a failed assert leaves no file behind.
 */
using System.IO;
using ElineApp.common;
using ElineApp.model;
using ElineApp.serialization;
using Xunit;

namespace ElineApp.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void SavedFileOpensWithEverySetting()
        {
            // Each setting is given a value before saving, and each is checked again after
            // loading.
            var port = new CommunicationPort();
            port.Protocol.Select(3);
            port.AutoBaud.Value = false;
            port.BaudRate.Select(19200);
            port.Parity.Select(1);
            port.StationNumber.Value = 200;
            port.StationNumberSelection.Select(1);
            port.TnDelay.Value = 100;
            port.TsDelay.Value = 50;
            // GetTempFileName creates the file as well as naming it.
            var file = Path.GetTempFileName();
            try
            {
                Assert.Equal(ResultType.Success, new Serializer().Serialize(new Device { Port = port }, file).Type);
                var result = new Deserializer().Deserialize(file);

                Assert.Equal(ResultType.Success, result.Type);
                var loaded = ((Device)result.ResultValue).Port;
                Assert.Equal("Modbus", loaded.Protocol.SelectedItem.Id);
                Assert.False(loaded.AutoBaud.Value);
                Assert.Equal(19200u, loaded.BaudRate.Value);
                Assert.Equal("8O1", loaded.Parity.SelectedItem.Id);
                Assert.Equal(200u, loaded.StationNumber.Value);
                Assert.Equal("Manual", loaded.StationNumberSelection.SelectedItem.Id);
                Assert.Equal(100u, loaded.TnDelay.Value);
                Assert.Equal(50u, loaded.TsDelay.Value);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FileInTheWrongLayoutFails()
        {
            var file = Path.GetTempFileName();
            try
            {
                // This is well-formed XML in a layout Serialize does not write; the loader must
                // refuse it outright rather than return a partly filled device.
                File.WriteAllText(file, "<device><port><protocol>1</protocol></port></device>");

                var result = new Deserializer().Deserialize(file);

                Assert.Equal(ResultType.Fail, result.Type);
                Assert.Equal("Wrong format", result.Message);
                Assert.Null(result.ResultValue);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
