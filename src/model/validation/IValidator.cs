/*
 * Single-method predicate deciding whether an arbitrary object passes validation.
 */
using System;

namespace ElineApp.model.validation
{
    interface IValidator
    {
        bool Validate(Object toValidate);
    }
}
