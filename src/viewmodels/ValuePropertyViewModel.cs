/*
 * Wraps a ValueProperty<T> as editable text for WPF binding. Text written to ValueString is
 * converted to T and checked by the property's validator, and only accepted values reach the
 * model. Rejected text keeps the old string, records an "invalid entry" error reported through
 * INotifyDataErrorInfo, and starts a one-shot 100 ms timer whose handler clears that error on the
 * dispatcher captured at construction. Losing focus reloads the text from the model value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using ElineApp.model;
using ElineApp.model.validation;
using Prism.Commands;
using Prism.Mvvm;

namespace ElineApp.viewmodels
{
    class ValuePropertyViewModel<T> : BindableBase, INotifyDataErrorInfo
    {
        public DelegateCommand<RoutedEventArgs> LostFocusCommand { get; private set; }
        private readonly Dictionary<string, ICollection<string>> validationErrors = new Dictionary<string, ICollection<string>>();
 
        private readonly ValueProperty<T> valueproperty;
        
        private bool enabled;

        private string valueString;

        private readonly Timer timer;

        /// <summary>
        /// Captures the dispatcher of the constructing thread, so instances should be created on
        /// the UI thread for the timer's error clearing to reach it.
        /// </summary>
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        public ValuePropertyViewModel(ValueProperty<T> valueproperty)
        {
            this.valueproperty = valueproperty;
            // Value.ToString() throws if Value is null, so the model must hold a value when this
            // runs.
            ValueString = this.valueproperty.Value.ToString();
            enabled = true;
            // AutoReset false makes each Start produce a single Elapsed event.
            timer = new Timer(100) {AutoReset = false};
            timer.Elapsed+=TimerOnElapsed;

            LostFocusCommand = new DelegateCommand<RoutedEventArgs>(OnLostFocus);
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Clears every error queued for ValueString, including several added by quick repeated
            // rejections, on the UI thread that reads them.
            dispatcher.BeginInvoke(new Action(() => ClearErrors(("ValueString"))));
            timer.Stop();
           
        }

        private void OnLostFocus(RoutedEventArgs routedEventArgs)
        {
            // Replaces whatever text remains, such as an empty string kept by the setter, with the
            // model's current value.
            ValueString = valueproperty.Value.ToString();
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                SetProperty(ref enabled, value);
            }
        }
        public string ValidationText
        {
            get
            {
                // Only a MinMaxValidator<uint> yields text; with Min 1 and Max 10 this gives
                // "Valid Range [1-10]", any other validator gives an empty string.
                var minmaxvalidator = valueproperty.Validator as MinMaxValidator<uint>;
                if (minmaxvalidator == null)
                {
                    return string.Empty;
                }
                return string.Format("Valid Range [{0}-{1}]", minmaxvalidator.Min, minmaxvalidator.Max);
            }
            
        }
        public string ValueString { 
            get
            {
                return valueString;
            }
            set
            {
               
                var oldval = valueString;
                // Empty text is stored without conversion, so the model keeps its previous value
                // and no error is added.
                if (value == string.Empty)
                {
                    SetProperty(ref valueString, value);
                    return;
                }

                T val = default(T);
                bool valid;
                try
                {
                    // Non-numeric text such as "abc" for an int throws FormatException, and "300"
                    // for a byte throws OverflowException; both are treated as invalid below.
                    val = (T)Convert.ChangeType(value,typeof(T));
                    valid = valueproperty.IsValid(val);
                }
                catch (Exception)
                {
                    valid  = false;
                }
                
                if (!valid )
                {
                    // Restores the previous text, then records the error and starts the timer that
                    // later clears it.
                    SetProperty(ref valueString, oldval);
                    AddError("ValueString","invalid entry");
                   timer.Start();
                    
                    
                }
                else
                {
                    // Stores the text as typed, so "007" for an int stays "007" while the model
                    // receives 7.
                    SetProperty(ref valueString, value);
                    valueproperty.Value = val;
                }
            }
        }

       

        #region INotifyDataErrorInfo members

        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // A null, empty or unknown property name returns null rather than an empty collection.
            return (string.IsNullOrEmpty(propertyName) || !validationErrors.ContainsKey(propertyName))
                ? null
                : validationErrors[propertyName];
        }

        public bool HasErrors
        {
            get
            {
                // Cleared lists stay in the dictionary, so the check looks at counts rather than
                // keys.
                return validationErrors.Any(item => item.Value.Count != 0);
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private void OnErrorsChanged(string propertyName)
        {
            var handler = ErrorsChanged;
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler.
            if (handler != null) handler(this, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion
        private void AddError(string propertyName, string error)
        {
            // Errors accumulate, so repeated rejections add duplicate entries until the next
            // clear.
            if (!validationErrors.ContainsKey(propertyName))
                validationErrors.Add(propertyName, new List<string>() { error });
            else
                validationErrors[propertyName].Add(error);
            OnErrorsChanged(propertyName);
        }

        private void ClearErrors(string propertyName)
        {
            // ErrorsChanged is raised only when something is actually removed.
            if (validationErrors.ContainsKey(propertyName) && (validationErrors[propertyName].Count > 0))
            {
                validationErrors[propertyName].Clear();
                OnErrorsChanged((propertyName));
            }
        }
    }
}
