/*
 * Reads "Http" sections through HttpSettingsContext's generated type info, as the settings host
 * does, then checks binding, validation and copying.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using Xunit;

namespace Ixvidor.Http.Tests;

/// <summary>
/// Each test builds settings the way the host would and checks only through them: endpoint keys
/// ignore case, a missing Timeout falls back to 100 seconds, unknown members and case-only
/// duplicate keys fail during binding, and Validate reports bad entries by their colon-joined path.
/// Apply is shown to leave the target with its own copies.
/// </summary>
public sealed class HttpSettingsTests
{
    /// <summary>
    /// The triple-dollar raw string keeps single and double braces literal, so Bind("{}") parses
    /// {"Http":{"Endpoints":{}}}.
    /// </summary>
    private static HttpSettings Bind(string endpoints) =>
        JsonDocument.Parse($$$"""{"Http":{"Endpoints":{{{endpoints}}}}}""").RootElement
            .GetProperty("Http").Deserialize(HttpSettingsContext.Default.HttpSettings);

    [Fact]
    public void BindsEndpointsWhoseNamesIgnoreCase()
    {
        // Web gives no Timeout, which is why its timeout is expected to be 100 seconds.
        var settings = Bind("""{"Api":{"BaseAddress":"https://api.test/","Timeout":"00:00:30"},"Web":{"BaseAddress":"http://web.test/"}}""");

        Assert.Equal(new Uri("https://api.test/"), settings.Endpoints["API"].BaseAddress);
        Assert.Equal(TimeSpan.FromSeconds(30), settings.Endpoints["api"].Timeout);
        Assert.Equal(TimeSpan.FromSeconds(100), settings.Endpoints["web"].Timeout);
    }

    [Fact]
    public void RejectsUnknownMember() =>
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize("""{"Endpoints":{},"Proxy":1}""", HttpSettingsContext.Default.HttpSettings));

    /// <summary>
    /// Binding throws ArgumentException because "a" and "A" collide in the case-insensitive map,
    /// before Validate runs.
    /// </summary>
    [Fact]
    public void RejectsNamesThatDifferOnlyInCase() =>
        Assert.Throws<ArgumentException>(() => Bind("""{"a":{},"A":{}}"""));

    /// <summary>
    /// Minus one millisecond equals Timeout.InfiniteTimeSpan and passes, while zero fails below.
    /// </summary>
    [Fact]
    public void AcceptsGoodEndpoints() =>
        Bind("""{"a":{"BaseAddress":"https://a.test/"},"b":{"BaseAddress":"http://b.test/","Timeout":"-00:00:00.001"}}""").Validate();

    /// <summary>
    /// StartsWith lets each message carry more text after the keyed prefix; zero and 25 days both
    /// fail the timeout check.
    /// </summary>
    [Theory]
    [InlineData("""{"a":{"BaseAddress":"/relative"}}""", "Http:Endpoints:a:BaseAddress must be an absolute HTTP or HTTPS URI.")]
    [InlineData("""{"a":{"BaseAddress":"ftp://a.test/"}}""", "Http:Endpoints:a:BaseAddress must be an absolute HTTP or HTTPS URI.")]
    [InlineData("""{"a":{"BaseAddress":"http://a.test/","Timeout":"00:00:00"}}""", "Http:Endpoints:a:Timeout must be positive")]
    [InlineData("""{"a":{"BaseAddress":"http://a.test/","Timeout":"25.00:00:00"}}""", "Http:Endpoints:a:Timeout must be positive")]
    [InlineData("""{"":{}}""", "Http:Endpoints names must not be empty or contain ':'.")]
    [InlineData("""{"a:b":{}}""", "Http:Endpoints names must not be empty or contain ':'.")]
    [InlineData("""{"a":null}""", "Http:Endpoints:a must not be null.")]
    public void RejectsBadEndpointWithItsKey(string endpoints, string message) =>
        Assert.StartsWith(message, Assert.Throws<ValidationException>(Bind(endpoints).Validate).Message);

    [Fact]
    public void ApplyReplacesTheMapWithIndependentCopies()
    {
        var target = Bind("""{"old":{"BaseAddress":"http://old.test/"}}""");
        var source = Bind("""{"new":{"BaseAddress":"http://new.test/"}}""");

        target.Apply(source);
        // Changing source after Apply must not reach target: target keeps only "new", with its
        // 100-second timeout, still found as "NEW".
        source.Endpoints["new"].Timeout = TimeSpan.FromSeconds(1);
        source.Endpoints["other"] = new HttpEndpointSettings();

        Assert.Equal(["new"], target.Endpoints.Keys);
        Assert.Equal(TimeSpan.FromSeconds(100), target.Endpoints["NEW"].Timeout);
    }
}
