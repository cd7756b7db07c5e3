/*
 * Builds the protocol sub-view-models for one CommunicationPort and switches
 * ActiveProtocolViewModel between the SBus and Modbus ones whenever the protocol selection
 * changes. Auto-baud is kept in a cache so that leaving SBus, which forces it off, and then
 * returning restores the earlier setting.
 */
using ElineApp.model;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    internal class CommunicationViewModel : BindableBase
    {
        private bool autoBaudCache;
        private BindableBase activeProtocolViewModel;

        public StationNumberViewModel StationNumberViewModel { get; private set; }
        public ProtocolViewModel ProtocolViewModel { get; private set; }
        public ModbusViewModel ModbusViewModel { get; private set; }
        public SbusViewModel SbusViewModel { get; private set; }

        public BindableBase ActiveProtocolViewModel
        {
            get
            {
                return this.activeProtocolViewModel;
            }
            set
            {
                SetProperty(ref activeProtocolViewModel, value);
            }
        }

        public CommunicationViewModel(CommunicationPort port)
        {
            // Seeds the cache with the port's current auto-baud, so the first SBus selection keeps
            // it.
            autoBaudCache = port.AutoBaud.Value;
            this.StationNumberViewModel = new StationNumberViewModel(port);
            this.ProtocolViewModel = new ProtocolViewModel(port);
            this.ModbusViewModel = new ModbusViewModel(port);
            // SBus is handed the Modbus view-model's BaudRate rather than one of its own.
            this.SbusViewModel = new SbusViewModel(port, this.ModbusViewModel.BaudRate);

            this.ProtocolViewModel.Protocol.PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs args) {
                // Only a change of the selected protocol triggers a switch; other Protocol
                // notifications are ignored.
                if (args.PropertyName == "SelectedItem")
                {
                    UpdateAccessibility();
                }
            };
            // Applies the initial selection, since the handler above fires only on later changes.
            UpdateAccessibility();
        }

        private void UpdateAccessibility()
        {
            if (ProtocolViewModel.SbusSelected)
            {
                // Restores the setting saved when SBus was last left.
                this.SbusViewModel.AutoBaud.Value = autoBaudCache;
                this.ActiveProtocolViewModel = this.SbusViewModel;
            } else
            {
                autoBaudCache = this.SbusViewModel.AutoBaud.Value;
                // Auto-baud is switched off for Modbus; this writes the same setting that the line
                // above read, hence the save first.
                this.ModbusViewModel.AutoBaud.Value = false;
                this.ActiveProtocolViewModel = this.ModbusViewModel;
            }
        }
    }
}
