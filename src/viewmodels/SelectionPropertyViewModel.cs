/*
 * Wraps a model SelectionProperty for binding. Items and SelectedItem are read straight from the
 * model, a new selection goes through the model's Select, and Enabled is view-only state that
 * starts true.
 */
using System.Collections.Generic;
using ElineApp.model;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    internal class SelectionPropertyViewModel<T> : BindableBase
    {
        private readonly SelectionProperty<T> selectionProperty;
        private bool enabled;

        public SelectionPropertyViewModel(SelectionProperty<T> selectionProperty)
        {
            this.selectionProperty = selectionProperty;
            this.enabled = true;
        }

        public List<SelectionItem<T>> Items
        {
            get { return this.selectionProperty.Items; }
        }

        public SelectionItem<T> SelectedItem
        {
            get
            {
                return this.selectionProperty.SelectedItem;
            }
            set
            {
                // The model keeps its selection when the item is not in Items, so PropertyChanged
                // follows the item actually selected.
                var oldItem = this.selectionProperty.SelectedItem;
                this.selectionProperty.Select(value);
                // SetProperty raises PropertyChanged for SelectedItem only when the model's item
                // now differs from oldItem; the local copy serves just that comparison, since the
                // value lives in the model.
                SetProperty(ref oldItem, this.selectionProperty.SelectedItem);
            }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set { SetProperty(ref this.enabled, value); }
        }
    }
}
