using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Sellaro.Validation.DataAnnotations
{
    public class SRRegularExpressionAttribute : System.ComponentModel.DataAnnotations.RegularExpressionAttribute
    {
        public string ErrorMessageResourceGroup { get; set; }

        protected override System.ComponentModel.DataAnnotations.ValidationResult IsValid(object value, System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // This must come before base validation, which formats the error on a failed match.
            // Without a group the key is "default.regularexpression".
            lock (this)
            {
                this.UpdateSRErrorMessage(ErrorMessageResourceGroup, "regularexpression", validationContext);

                return base.IsValid(value, validationContext);
            }
        }
        public SRRegularExpressionAttribute(string pattern) : base(pattern)
        {
        }
    }
}
