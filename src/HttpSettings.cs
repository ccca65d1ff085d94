/*
 * Binds the "Http" section into a map of endpoint settings whose names ignore case, and rejects
 * JSON with unknown members. Validate checks each name and entry, then passes the name to the
 * endpoint's own checks. Clone and Apply deep-copy, so later changes to a source never reach this
 * instance.
 */
using Confio;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Ixvidor.Http;

[SettingsSection("Http")]
[JsonUnmappedMemberHandling(JsonUnmappedMemberHandling.Disallow)]
public sealed class HttpSettings : IValidatableSettings
{
    private Dictionary<string, HttpEndpointSettings> _endpoints = new(StringComparer.OrdinalIgnoreCase);

    public Dictionary<string, HttpEndpointSettings> Endpoints
    {
        get => _endpoints;
        // Re-wraps any assigned dictionary so lookups ignore case. Keys that differ only in case
        // make the constructor throw.
        set => _endpoints = new(value, StringComparer.OrdinalIgnoreCase);
    }

    public void Validate()
    {
        foreach (var (name, endpoint) in Endpoints)
        {
            // A ':' would break the "Http:Endpoints:{name}" key path.
            if (string.IsNullOrWhiteSpace(name) || name.Contains(':'))
            {
                throw new ValidationException("Http:Endpoints names must not be empty or contain ':'.");
            }

            if (endpoint is null)
            {
                throw new ValidationException($"Http:Endpoints:{name} must not be null.");
            }

            endpoint.Validate(name);
        }
    }

    internal HttpSettings Clone()
    {
        var clone = new HttpSettings();
        foreach (var (name, endpoint) in Endpoints)
        {
            clone.Endpoints[name] = endpoint.Clone();
        }

        return clone;
    }

    /// <summary>
    /// Replaces the whole map, so endpoints missing from the source are dropped.
    /// </summary>
    internal void Apply(HttpSettings source) =>
        Endpoints = source.Clone().Endpoints;
}
