/*
 * Groups the Sbus fields of one CommunicationPort for binding. Auto-baud and the Tn and Ts delays
 * are built from the port, while the baud-rate selection comes from the caller, so it can be one
 * instance shared with another view model.
 */
using ElineApp.model;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    internal class SbusViewModel : BindableBase
    {
        public SelectionPropertyViewModel<uint> BaudRate { get; private set; }
        public BoolPropertyViewModel AutoBaud { get; private set; }
        public ValuePropertyViewModel<uint> TnDelay { get; private set; }
        public ValuePropertyViewModel<uint> TsDelay { get; private set; }

        public SbusViewModel(CommunicationPort port, SelectionPropertyViewModel<uint> baudRate)
        {
            this.BaudRate = baudRate;
            this.AutoBaud = new BoolPropertyViewModel(port.AutoBaud);
            this.TnDelay = new ValuePropertyViewModel<uint>(port.TnDelay);
            this.TsDelay = new ValuePropertyViewModel<uint>(port.TsDelay);
        }
    }
}
