/*
 * Builds a service provider with logging, localization and a ValidationOptions provider that sends
 * every SR attribute's message lookup to the Messages localizer. It then validates a SignUp
 * instance whose values break several of its attributes and prints each resulting error message.
 */
using Microsoft.Extensions.DependencyInjection;
using Sellaro.Validation;
using Sellaro.Validation.DataAnnotations;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

var services = new ServiceCollection();
services.AddLogging();
services.AddLocalization();
// The provider gets the attribute and the localizer factory, and returning one localizer for
// Messages routes every attribute to the same resource set.
services.Configure<ValidationOptions>(o => o.ValidationLocalizerProvider = (attribute, factory) => factory.Create(typeof(Example.Messages)));
var serviceProvider = services.BuildServiceProvider();

var model = new Example.SignUp { Age = 150, Name = "a", Code = "ABC", Bio = "far too long", Email = "someone@example.com" };
var results = new List<ValidationResult>();
// The service provider goes into the ValidationContext so the attributes can reach options and
// localization, and true makes every property attribute run, not only Required.
Validator.TryValidateObject(model, new ValidationContext(model, serviceProvider, null), results, true);
foreach (var result in results)
{
    Console.WriteLine(result.ErrorMessage);
}

namespace Example
{
    /// <summary>
    /// Empty type that only names the resource set passed to factory.Create.
    /// </summary>
    public class Messages
    {
    }

    public class SignUp
    {
        [SRRange(18, 120)]
        public int Age { get; set; }

        [SRMinLength(2)]
        public string Name { get; set; }

        [SRRegularExpression("^[0-9]+$")]
        public string Code { get; set; }

        [SRStringLength(5)]
        public string Bio { get; set; }

        [SRDataType(DataType.EmailAddress)]
        public string Email { get; set; }
    }
}
