/*
 * Property validation attribute that fails on null, empty or whitespace-only text; Message is
 * simply another name for ErrorMessage.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace CalvaLin.Validation
{
    /// <summary>
    /// Fails for a null, empty or blank string
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotNullOrEmptyAttribute : ValidationAttribute
    {
        public string Message
        {
            get { return ErrorMessage; }
            set { ErrorMessage = value; }
        }

        public override bool IsValid(object value)
        {
            // A null value converts to an empty string, and non-string values are tested through
            // their string form.
            return !string.IsNullOrWhiteSpace(Convert.ToString(value));
        }
    }
}
