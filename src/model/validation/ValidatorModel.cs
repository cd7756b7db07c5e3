/*
 * Validators behind ValueProperty.IsValid: one always accepts, one delegates to a function, and
 * one checks an inclusive range using the default comparer for T.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ElineApp.model.validation
{
    class EmptyValidator : IValidator
    {
        public bool Validate(object toValidate)
        {
            return true;
        }
    }

    class FunctionValidator : IValidator
    {
        public Func<object, bool> Function { get; set; }

        public FunctionValidator(Func<object, bool> function)
        {
            Function = function;
        }

        public bool Validate(object toValidate)
        {
            return Function.Invoke(toValidate);
        }
    }

    class MinMaxValidator<T> : IValidator
    {
        public T Min { get; private set; }
        public T Max { get; private set; }

        public MinMaxValidator(T min, T max)
        {
            Min = min;
            Max = max;
        }

        public bool Validate(object toValidate)
        {
            // Both bounds are inclusive, so with Min 1 and Max 255, 0 fails and 255 passes. The
            // cast throws InvalidCastException unless the object is a boxed T; a boxed int fails
            // for a uint validator.
            return Comparer<T>.Default.Compare((T)toValidate, Min) >= 0 &&
                   Comparer<T>.Default.Compare((T)toValidate, Max) <= 0;
        }

    }
}
