/*
 * Localizes the min length error message before running the base minimum length check on the same
 * attribute instance.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Sellaro.Validation.DataAnnotations
{
    public class SRMinLengthAttribute : System.ComponentModel.DataAnnotations.MinLengthAttribute
    {
        public string ErrorMessageResourceGroup { get; set; }

        protected override System.ComponentModel.DataAnnotations.ValidationResult IsValid(object value, System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // The lock keeps the setting of ErrorMessage and the base check's use of it together
            // when threads share the instance.
            lock (this)
            {
                this.UpdateSRErrorMessage(ErrorMessageResourceGroup, "minlength", validationContext);

                return base.IsValid(value, validationContext);
            }
        }
        public SRMinLengthAttribute(int length):base(length)
        {
        }
    }
}
