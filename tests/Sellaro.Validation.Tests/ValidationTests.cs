/*
 * Validates small model classes through Validator.TryValidateObject, with a fresh service provider
 * per call, and checks the localized error messages the SR attributes produce. The Validate helper
 * registers logging, localization and optional ValidationOptions. UseMessages points every lookup
 * at the Messages resources. The tests cover range, length, regex and data-type attributes, the UI
 * culture of each call, resource group and name selection, an explicit message that skips lookup,
 * behaviour with no options, and the arguments handed to the localizer provider.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Sellaro.Validation.DataAnnotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Sellaro.Validation.Tests
{
    /// <summary>
    /// Empty type whose only role is to name the resource set that factory.Create loads.
    /// </summary>
    public class Messages
    {
    }

    // Validator caches attribute instances per type, and an attribute keeps the key of its first
    // lookup, so each test validates a model type of its own.
    public class ValidationTests
    {
        /// <summary>
        /// Returns only the message strings, with all properties validated. A null configure leaves
        /// ValidationOptions unconfigured, and NoOptionsModel expects the stock DataAnnotations
        /// text in that case.
        /// </summary>
        private static List<string> Validate(object model, Action<ValidationOptions> configure)
        {
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddLocalization();
            if (configure != null)
            {
                services.Configure(configure);
            }
            var results = new List<ValidationResult>();
            // Each call builds its own provider, so options from one test never reach another.
            Validator.TryValidateObject(model, new ValidationContext(model, services.BuildServiceProvider(), null), results, true);
            return results.Select(r => r.ErrorMessage).ToList();
        }

        private static void UseMessages(ValidationOptions o)
        {
            o.ValidationLocalizerProvider = (attribute, factory) => factory.Create(typeof(Messages));
        }

        /// <summary>
        /// Every default value lies outside its range (11 &gt; 10, 3 &gt; 2.5, 2021-01-01 after
        /// 2020-12-31), so one error per property is expected.
        /// </summary>
        private class RangeModel
        {
            [SRRange(1, 10)]
            public int Count { get; set; } = 11;

            [SRRange(0.5, 2.5)]
            public double Ratio { get; set; } = 3;

            /// <summary>
            /// The DateTime bounds are given as strings and must be parsed into dates before the
            /// comparison.
            /// </summary>
            [SRRange(typeof(DateTime), "2020-01-01", "2020-12-31")]
            public DateTime Day { get; set; } = new DateTime(2021, 1, 1);
        }

        [Fact]
        public void Range_OutOfRange_FailsWithLocalizedMessage()
        {
            var messages = Validate(new RangeModel(), UseMessages);

            Assert.Equal(3, messages.Count);
            Assert.Contains("Count out of 1..10", messages);
            // Interpolation uses the running culture, so the expected number and date text follows
            // the same formatting as the produced message and does not fix one format.
            Assert.Contains($"Ratio out of {0.5}..{2.5}", messages);
            Assert.Contains($"Day out of {new DateTime(2020, 1, 1)}..{new DateTime(2020, 12, 31)}", messages);
        }

        private class MinLengthModel
        {
            [SRMinLength(3)]
            public string Name { get; set; } = "ab";
        }

        [Fact]
        public void MinLength_TooShort_FailsWithLocalizedMessage()
        {
            // The saved culture is restored in finally so that later tests do not run under fr.
            var culture = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("en");
                Assert.Equal(new[] { "Name shorter than 3" }, Validate(new MinLengthModel(), UseMessages));

                // The same cached attribute follows the culture of each later validation.
                CultureInfo.CurrentUICulture = new CultureInfo("fr");
                Assert.Equal(new[] { "Name plus court que 3" }, Validate(new MinLengthModel(), UseMessages));
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        }

        private class StringLengthModel
        {
            [SRStringLength(3)]
            public string Name { get; set; } = "abcd";
        }

        [Fact]
        public void StringLength_TooLong_FailsWithLocalizedMessage()
        {
            Assert.Equal(new[] { "Name longer than 3" }, Validate(new StringLengthModel(), UseMessages));
        }

        private class RegularExpressionModel
        {
            [SRRegularExpression("^a+$")]
            public string Name { get; set; } = "b";
        }

        [Fact]
        public void RegularExpression_NoMatch_FailsWithLocalizedMessage()
        {
            Assert.Equal(new[] { "Name does not match" }, Validate(new RegularExpressionModel(), UseMessages));
        }

        private class DataTypeModel
        {
            [SRDataType(DataType.EmailAddress)]
            public string Email { get; set; } = "a@b.c";
        }

        [Fact]
        public void DataType_Validation_ResolvesLocalizedMessage()
        {
            Assert.Empty(Validate(new DataTypeModel(), UseMessages));

            var attribute = TypeDescriptor.GetProperties(typeof(DataTypeModel))["Email"].Attributes.OfType<SRDataTypeAttribute>().Single();
            Assert.Equal("{0} wrong type", attribute.ErrorMessage);
        }

        private class GroupModel
        {
            [SRMinLength(3, ErrorMessageResourceGroup = "user")]
            public string Name { get; set; } = "ab";
        }

        private class ResourceNameModel
        {
            [SRRange(1, 10, ErrorMessageResourceGroup = "user", ErrorMessageResourceName = "custom")]
            public int Count { get; set; } = 50;
        }

        private class ExplicitMessageModel
        {
            [SRMinLength(3, ErrorMessage = "explicit {0}")]
            public string Name { get; set; } = "ab";
        }

        private class NoOptionsModel
        {
            [SRMinLength(3)]
            public string Name { get; set; } = "ab";
        }

        [Fact]
        public void KeyRule_GroupNameAndExplicitMessage()
        {
            // Setting a group, and then also a name, selects a different resource entry, as the
            // prefixed texts show.
            Assert.Equal(new[] { "user: Name shorter than 3" }, Validate(new GroupModel(), UseMessages));
            Assert.Equal(new[] { "custom: Count out of 1..10" }, Validate(new ResourceNameModel(), UseMessages));

            // This provider throws, so the test passes only if an explicit ErrorMessage never
            // calls the localizer provider.
            var explicitMessage = Validate(new ExplicitMessageModel(), o => o.ValidationLocalizerProvider = (attribute, factory) => throw new InvalidOperationException("lookup made"));
            Assert.Equal(new[] { "explicit Name" }, explicitMessage);

            // With no options the message must equal the built-in MinLengthAttribute text for the
            // same length and field.
            Assert.Equal(new[] { new MinLengthAttribute(3).FormatErrorMessage("Name") }, Validate(new NoOptionsModel(), null));
        }

        private class ProviderModel
        {
            [SRStringLength(3)]
            public string Name { get; set; } = "abcd";
        }

        [Fact]
        public void Options_ProviderGetsAttributeAndFactory_AndPicksLocalizer()
        {
            object seenAttribute = null;
            IStringLocalizerFactory seenFactory = null;
            // Captured locals record what the provider receives, and they are checked after
            // validation has run.
            var messages = Validate(new ProviderModel(), o => o.ValidationLocalizerProvider = (attribute, factory) =>
            {
                seenAttribute = attribute;
                seenFactory = factory;
                return factory.Create(typeof(Messages));
            });

            Assert.IsType<SRStringLengthAttribute>(seenAttribute);
            // The factory is the one that AddLocalization registers, handed through unchanged.
            Assert.IsType<ResourceManagerStringLocalizerFactory>(seenFactory);
            Assert.Equal(new[] { "Name longer than 3" }, messages);
        }
    }
}
