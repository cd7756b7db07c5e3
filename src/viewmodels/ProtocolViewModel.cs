/*
 * Wraps the port's protocol selection for binding and reports whether Sbus is chosen, reading the
 * model's selection afresh each time; MainViewModel uses that to decide which block to write.
 */
using ElineApp.model;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    internal class ProtocolViewModel : BindableBase
    {
        public SelectionPropertyViewModel<uint> Protocol { get; private set; }

        public ProtocolViewModel(CommunicationPort port)
        {
            this.Protocol = new SelectionPropertyViewModel<uint>(port.Protocol);
        }

        /// <summary>
        /// Sbus is protocol value 1.
        /// </summary>
        public bool SbusSelected
        {
            get { return this.Protocol.SelectedItem.Value == 1; }
        }
    }
}
