/*
 * Copies settings between device data blocks and a CommunicationPort model, in both directions.
 * The read command calls the *ToPort methods to fill the model. The write command calls the
 * PortTo* methods to patch blocks it has just read back, before writing them. Selections go
 * through SelectionProperty.Select, which keeps the current item when a value is not in its list.
 */
using System.Linq;
using ElineApp.access;
using ElineApp.access.reader;
using ElineApp.access.writer;
using ElineApp.common;
using ElineApp.model;
using log4net;


namespace ElineApp.commands
{
    static class PortConversionHelper
    {

        public static void PortBlockToPort(PortBlock portBlock, CommunicationPort port)
        {
            port.AutoBaud.Value = portBlock.AutoBaude;
            // If Baudrate or Protocol is not one of the listed values, Select returns false and
            // the previous selection stays. The return value is ignored.
            port.BaudRate.Select((uint)portBlock.Baudrate);
            port.Protocol.Select(portBlock.Protocol);
        }

        public static void StationNumberBlockToPort(StationNumberBlock stationNumberBlock, CommunicationPort port)
        {
            port.StationNumber.Value = stationNumberBlock.StationNumber;
        }

        public static void SbusBlockToPort(SbusBlock sbusBlock, CommunicationPort port)
        {
            port.TnDelay.Value = (uint)sbusBlock.TnDelay;
            port.TsDelay.Value = (uint)sbusBlock.TsDelay;
        }

        public static void ModbusBlockToPort(ModbusBlock modbusBlock, CommunicationPort port)
        {

            port.Parity.Select((uint)modbusBlock.Parity);
        }

        public static void StationNumberSelectionToPort(int stationNumberSelection, CommunicationPort port)
        {
            // A raw value of 99 maps to selection 1 ("Manual"). Any other value maps to 0
            // ("RotarySwitch"), so 98 gives 0.
            uint selection = (uint)(stationNumberSelection == 99 ? 1 : 0);
            port.StationNumberSelection.Select(selection);
        }


        public static void PortToPortBlock(CommunicationPort port, PortBlock portBlock)
        {
            portBlock.AutoBaude = port.AutoBaud.Value;
            // SelectedItem.Value is a uint from the fixed item list, and every baud rate in that
            // list fits in an int.
            portBlock.Baudrate = (int)port.BaudRate.SelectedItem.Value;
            portBlock.Protocol = (byte)port.Protocol.SelectedItem.Value;


        }
        public static void PortToStationNumberBlock(CommunicationPort port, StationNumberBlock stationNumberBlock)
        {
            // The StationNumber validator allows 1 to 255, which is exactly the byte range. The
            // value is not validated here.
            stationNumberBlock.StationNumber = (byte)port.StationNumber.Value;
        }

        public static void PortToSbusBlock(CommunicationPort port, SbusBlock sbusBlock)
        {
            // The delay validators allow 0 to 15000, which fits in a short.
            sbusBlock.TnDelay = (short)port.TnDelay.Value;
            sbusBlock.TsDelay = (short)port.TsDelay.Value;
        }

        public static void PortToModbusBlock(CommunicationPort port, ModbusBlock modbusBlock)
        {
            modbusBlock.Parity = (int)port.Parity.SelectedItem.Value;
        }

    }
}
