/*
 * Loads communication settings from an XML file into a new Device. It expects a
 * device/communication element with one child per setting, which is the layout Serializer writes.
 * Parsing starts from a default CommunicationPort. Any load, missing element or parse error
 * returns Fail with "Wrong format" and no device.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Xml.Linq;
using log4net;
using ElineApp.model;
using ElineApp.common;

namespace ElineApp.serialization
{
    class Deserializer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Deserializer));

        public BasicResult Deserialize(string filename)
        {
            log.Debug(string.Format("Deserailizing configuration (filename={0})", filename));
            // Create Fall-Back device (Using SBus, 115.2k, 8E1, 11)
            CommunicationPort port = new CommunicationPort();
            try
            {
                // Element returns null for a missing name, so reading Value on it throws, and the
                // catch below handles it.
                var root = XDocument.Load(filename).Element("device").Element("communication");

                // A value that is not in an item list is not an error. Select returns false and
                // the setting keeps its default.
                port.Protocol.Select(uint.Parse(root.Element("protocol").Value));
                // Any text other than "0" counts as true.
                port.AutoBaud.Value = root.Element("autobaud").Value != "0";
                port.BaudRate.Select(uint.Parse(root.Element("baudrate").Value));
                port.Parity.Select(uint.Parse(root.Element("parity").Value));
                // The station number and both delays are assigned without running their
                // validators.
                port.StationNumber.Value = uint.Parse(root.Element("stationnumber").Value);
                // The userotaryswitches element holds the selection value, 0 or 1.
                port.StationNumberSelection.Select(uint.Parse(root.Element("userotaryswitches").Value));
                port.TnDelay.Value = uint.Parse(root.Element("tn").Value);
                port.TsDelay.Value = uint.Parse(root.Element("ts").Value);
            }
            catch(Exception e)
            {
                log.Error("Exception while deserializing", e);
                return new BasicResult(ResultType.Fail) {Exception = e, Message = "Wrong format"};
            }
            var device = new Device
            {
                Port = port
            };

            return new BasicResult(ResultType.Success) { ResultValue = device, Message = "opened" };
        }
    }
}
