/*
 * Saves a Device's port settings as XML, with a device root and a communication element holding
 * one child per setting, in the layout Deserializer reads. Any exception, including one from a
 * null device or port or a failed save, returns Fail with "savefail". Success carries only the
 * message "saved".
 */
using System;
using System.Xml.Linq;
using log4net;
using ElineApp.model;
using ElineApp.common;

namespace ElineApp.serialization
{
    class Serializer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Serializer));

        public BasicResult Serialize(Device device, string fileName)
        {
            // Device does not override ToString, so the log shows its type name.
            log.Debug(string.Format("Serialize configuration (filename={0} / device={1})", fileName, device));

            try
            {
                var root = new XElement("communication");
                root.Add(new XElement("protocol", device.Port.Protocol.SelectedItem.Value));
                // Autobaud is written as "1" or "0". Deserializer treats anything other than "0"
                // as true.
                root.Add(new XElement("autobaud", device.Port.AutoBaud.Value ? "1" : "0"));
                root.Add(new XElement("baudrate", device.Port.BaudRate.SelectedItem.Value));
                root.Add(new XElement("parity", device.Port.Parity.SelectedItem.Value));
                root.Add(new XElement("stationnumber", device.Port.StationNumber.Value));
                // Stores the selection value (0 or 1), not the station number.
                root.Add(new XElement("userotaryswitches", device.Port.StationNumberSelection.SelectedItem.Value));
                root.Add(new XElement("tn", device.Port.TnDelay.Value));
                root.Add(new XElement("ts", device.Port.TsDelay.Value));

                var doc = new XDocument(new XElement("device", root));

                // Save replaces an existing file of the same name.
                doc.Save(fileName);
            }
            catch(Exception e)
            {
                log.Error("Exception while serializeing", e);
                return new BasicResult(ResultType.Fail) {Exception = e, Message = "savefail"};
            }
            return new BasicResult(ResultType.Success) { Message = "saved" };
        }
    }
}
