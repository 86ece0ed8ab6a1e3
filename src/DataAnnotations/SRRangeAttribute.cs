/*
 * Localizes the range error message from the key group.range, or default.range without a group,
 * and then runs the base range check.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using System;


namespace Sellaro.Validation.DataAnnotations
{
    public class SRRangeAttribute : System.ComponentModel.DataAnnotations.RangeAttribute
    {
        /// <summary>
        /// Replaces "default" as the first part of the lookup key.
        /// </summary>
        public string ErrorMessageResourceGroup { get; set; }
        public SRRangeAttribute(double minimum, double maximum) : base(minimum, maximum)
        {
        }
        public SRRangeAttribute(int minimum, int maximum) : base(minimum, maximum)
        {
        }
        /// <summary>
        /// The bounds are given as strings and read by the base class as values of the given type.
        /// </summary>
        public SRRangeAttribute(Type type, string minimum, string maximum) : base(type, minimum, maximum)
        {
        }

        protected override System.ComponentModel.DataAnnotations.ValidationResult IsValid(object value, System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            lock (this)
            {
                this.UpdateSRErrorMessage(ErrorMessageResourceGroup, "range", validationContext);

                return base.IsValid(value, validationContext);
            }
        }
    }
}
