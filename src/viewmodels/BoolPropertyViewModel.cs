/*
 * Exposes a BoolProperty model to bindings: Value passes reads and writes through to the model,
 * and Enabled is a view-only flag starting true.
 */
using ElineApp.model;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    internal class BoolPropertyViewModel : BindableBase
    {
        private readonly BoolProperty boolProperty;
        private bool enabled;

        public BoolPropertyViewModel(BoolProperty boolProperty)
        {
            this.boolProperty = boolProperty;
            this.enabled = true;
        }

        public bool Value
        {
            get
            {
                return this.boolProperty.Value;
            }
            set
            {
                bool oldValue = this.boolProperty.Value;
                this.boolProperty.Value = value;
                // SetProperty on a local copy only raises PropertyChanged, and only if the value
                // changed.
                SetProperty(ref oldValue, value);
            }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set { SetProperty(ref this.enabled, value); }
        }
    }
}
