/*
 * Holds the callback that returns a string localizer for each validation attribute.
 */
using Microsoft.Extensions.Localization;

namespace Sellaro.Validation
{
    public class ValidationOptions
    {
        public System.Func<object,IStringLocalizerFactory, IStringLocalizer> ValidationLocalizerProvider { get; set; }
    }
}
