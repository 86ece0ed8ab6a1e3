/*
 * Before each data type check, fills the error message from localized resources under the key
 * group.datatype, then runs the base check, all under a lock on the attribute.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using System.ComponentModel.DataAnnotations;

namespace Sellaro.Validation.DataAnnotations
{
    public class SRDataTypeAttribute : DataTypeAttribute
    {
        /// <summary>
        /// When null or empty, the group "default" is used.
        /// </summary>
        public string ErrorMessageResourceGroup { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            lock (this)
            {
                this.UpdateSRErrorMessage(ErrorMessageResourceGroup, "datatype", validationContext);

                return base.IsValid(value, validationContext);
            }
        }
        public SRDataTypeAttribute(DataType dataType) : base(dataType)
        {
        }
        public SRDataTypeAttribute(string customDataType) : base(customDataType)
        {
        }
    }
}
