/*
 * Pairs the port's station-number selection with its station-number value for binding, both built
 * once from the port's own properties.
 */
using ElineApp.model;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    internal class StationNumberViewModel : BindableBase
    {
        public SelectionPropertyViewModel<uint> StationNumberSelection { get; private set; }
        public ValuePropertyViewModel<uint> StationNumber { get; private set; }

        public StationNumberViewModel(CommunicationPort port)
        {
            this.StationNumberSelection = new SelectionPropertyViewModel<uint>(port.StationNumberSelection);
            this.StationNumber = new ValuePropertyViewModel<uint>(port.StationNumber);
        }
    }
}
