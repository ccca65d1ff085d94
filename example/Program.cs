/*
 * Does the settings host's part: finds the library's settings context, binds the section that
 * HttpSettings names from the JSON file given as the argument, validates it and prints each endpoint.
 */
using Confio;
using Ixvidor.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

try
{
    var contextType = typeof(HttpSettings).Assembly.GetTypes().Single(typeof(ISettingsContext).IsAssignableFrom);
    var context = (JsonSerializerContext)Activator.CreateInstance(contextType);
    var section = typeof(HttpSettings).GetCustomAttribute<SettingsSectionAttribute>().Name;
    using var file = JsonDocument.Parse(File.ReadAllText(args[0]));
    var settings = file.RootElement.GetProperty(section).Deserialize(context.GetTypeInfo(typeof(HttpSettings)));
    ((IValidatableSettings)settings).Validate();
    foreach (var (name, endpoint) in ((HttpSettings)settings).Endpoints)
    {
        Console.WriteLine($"{name}: {endpoint.BaseAddress} (timeout {endpoint.Timeout})");
    }

    return 0;
}
catch (Exception e)
{
    Console.Error.WriteLine(e.Message);
    return 1;
}
