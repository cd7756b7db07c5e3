/*
 * Object with a replaceable validator that can check itself or a supplied value.
 */
using System;

namespace ElineApp.model.validation
{
    interface IValidatable
    {
        IValidator Validator { get; set; }
        bool IsValid();
        bool IsValid(Object val);
    }
}
