using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace Sellaro.Validation.DataAnnotations
{
    public static class SRValidationUtility
    {
        /// <summary>
        /// Fills ErrorMessage from localized resources using the key "group.name". Once
        /// ErrorMessage is set, later calls on the same attribute instance return at the first
        /// check, so the first lookup is reused.
        /// </summary>
        public static void UpdateSRErrorMessage<T>(this T attr, string errorMessageResourceGroup, string defaultErrorMessageResourceName, ValidationContext validationContext) where T : ValidationAttribute
        {
            // An explicit message always wins and no lookup is made.
            if (!string.IsNullOrEmpty(attr.ErrorMessage))
                return;

            var optionsMonitor = validationContext.GetService(typeof(IOptionsMonitor<ValidationOptions>)) as IOptionsMonitor<ValidationOptions>;

            // With no options registered or no provider configured, the message is left unchanged.
            if (optionsMonitor?.CurrentValue?.ValidationLocalizerProvider != null)
            {
                var stringLocalizerFactory = validationContext.GetService(typeof(IStringLocalizerFactory)) as IStringLocalizerFactory;
                var localizer = optionsMonitor.CurrentValue?.ValidationLocalizerProvider(attr, stringLocalizerFactory);

                var resourceGroup = string.IsNullOrEmpty(errorMessageResourceGroup) ? "default" : errorMessageResourceGroup;
                // For example, group "user" with no resource name on a range check gives
                // "user.range".
                var errorMessageResourceName = string.IsNullOrEmpty(attr.ErrorMessageResourceName)? defaultErrorMessageResourceName : attr.ErrorMessageResourceName;

                attr.ErrorMessage = localizer.GetString($"{resourceGroup}.{errorMessageResourceName}");
                // The name is now in the key; keeping both would make the base check throw.
                attr.ErrorMessageResourceName = null;
            }
        }
    }
}
