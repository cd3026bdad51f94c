/*
 * Validation attribute for properties that rejects one forbidden value held in mValue, comparing
 * numerically when both sides parse as decimals and as exact strings otherwise.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;


namespace CalvaLin.Validation
{
    /// <summary>
    /// Fails when the value equals mValue, compared as numbers when both are numbers
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotEqualToAttribute : ValidationAttribute
    {
        public string mValue { get; set; }

        public string Message
        {
            get { return ErrorMessage; }
            set { ErrorMessage = value; }
        }

        public override bool IsValid(object value)
        {
            // A null value becomes an empty string here, so it is only rejected when mValue is
            // itself empty.
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            decimal number, notAllowed;
            // Both sides parse with invariant culture, so mValue "0" rejects 0, 0.00 and "-0"
            // alike.
            if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number)
                && decimal.TryParse(mValue, NumberStyles.Any, CultureInfo.InvariantCulture, out notAllowed))
            {
                return number != notAllowed;
            }
            // Ordinal comparison, so case or spacing differences count as different values.
            return text != mValue;
        }
    }
}
