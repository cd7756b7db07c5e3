/*
 * Holds the CommunicationViewModel for a device and notifies bindings when it is replaced; it
 * stays null until assigned.
 */
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    internal class DeviceViewModel : BindableBase
    {
        private CommunicationViewModel communicationViewModel;

        public CommunicationViewModel CommunicationViewModel
        {
            get
            {
                return communicationViewModel;
            }
            set
            {
                SetProperty(ref communicationViewModel, value);
            }
        }
    }
}
