using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Sellaro.Validation.DataAnnotations
{
    public static class SRValidationUtility
    {
        // The key of each attribute whose ErrorMessage came from a lookup.
        private static readonly ConditionalWeakTable<ValidationAttribute, string> LookupKeys = new ConditionalWeakTable<ValidationAttribute, string>();

        /// <summary>
        /// Fills ErrorMessage from localized resources using the key "group.name". Later calls on
        /// the same attribute instance look its first key up again, in the current culture.
        /// </summary>
        public static void UpdateSRErrorMessage<T>(this T attr, string errorMessageResourceGroup, string defaultErrorMessageResourceName, ValidationContext validationContext) where T : ValidationAttribute
        {
            // An explicit message always wins and no lookup is made.
            if (!string.IsNullOrEmpty(attr.ErrorMessage) && !LookupKeys.TryGetValue(attr, out _))
                return;

            var optionsMonitor = validationContext.GetService(typeof(IOptionsMonitor<ValidationOptions>)) as IOptionsMonitor<ValidationOptions>;

            // With no options registered or no provider configured, the message is left unchanged.
            if (optionsMonitor?.CurrentValue?.ValidationLocalizerProvider != null)
            {
                var stringLocalizerFactory = validationContext.GetService(typeof(IStringLocalizerFactory)) as IStringLocalizerFactory;
                var localizer = optionsMonitor.CurrentValue.ValidationLocalizerProvider(attr, stringLocalizerFactory);

                var resourceGroup = string.IsNullOrEmpty(errorMessageResourceGroup) ? "default" : errorMessageResourceGroup;
                // For example, group "user" with no resource name on a range check gives
                // "user.range".
                var errorMessageResourceName = string.IsNullOrEmpty(attr.ErrorMessageResourceName)? defaultErrorMessageResourceName : attr.ErrorMessageResourceName;

                attr.ErrorMessage = localizer.GetString(LookupKeys.GetValue(attr, a => $"{resourceGroup}.{errorMessageResourceName}"));
                // The name is now in the key; keeping both would make the base check throw.
                attr.ErrorMessageResourceName = null;
            }
        }
    }
}
