/*
 * Localizes the string length error message, keyed group.stringlength unless
 * ErrorMessageResourceName gives another name, then runs the base maximum length check.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Sellaro.Validation.DataAnnotations
{
    public class SRStringLengthAttribute : System.ComponentModel.DataAnnotations.StringLengthAttribute
    {
        public string ErrorMessageResourceGroup { get; set; }

        protected override System.ComponentModel.DataAnnotations.ValidationResult IsValid(object value, System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            lock (this)
            {
                // Only the first call on an instance builds the key; later calls reuse it under
                // the current culture.
                this.UpdateSRErrorMessage(ErrorMessageResourceGroup, "stringlength", validationContext);

                return base.IsValid(value, validationContext);
            }
        }
        public SRStringLengthAttribute(int maximumLength) : base(maximumLength)
        {
        }
    }
}
