/*
 * Groups the Modbus fields of one CommunicationPort for binding: baud rate and parity as
 * selections and auto-baud as a flag, each built once from the port's own properties.
 */
using ElineApp.model;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    internal class ModbusViewModel : BindableBase
    {
        public SelectionPropertyViewModel<uint> BaudRate { get; private set; }
        public SelectionPropertyViewModel<uint> Parity { get; private set; }
        public BoolPropertyViewModel AutoBaud { get; private set; }

        public ModbusViewModel(CommunicationPort port)
        {
            this.BaudRate = new SelectionPropertyViewModel<uint>(port.BaudRate);
            this.Parity = new SelectionPropertyViewModel<uint>(port.Parity);
            this.AutoBaud = new BoolPropertyViewModel(port.AutoBaud);
        }
    }
}
