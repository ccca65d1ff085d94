/*
 * Holds one endpoint's base address and response timeout, makes copies of them and checks them.
 * Validate takes the endpoint's name only so that its error messages can name the exact
 * configuration key.
 */
using System.ComponentModel.DataAnnotations;

namespace Ixvidor.Http;

public sealed class HttpEndpointSettings
{
    /// <summary>
    /// Matches HttpClient's own limit of int.MaxValue milliseconds, about 24.8 days.
    /// </summary>
    private static readonly TimeSpan MaximumHttpClientTimeout = TimeSpan.FromMilliseconds(int.MaxValue);

    /// <summary>
    /// Gets or sets the base Uri for requests through this endpoint.
    /// </summary>
    public Uri BaseAddress
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the default response timeout. Use Timeout.InfiniteTimeSpan to disable it.
    /// </summary>
    public TimeSpan Timeout
    {
        get;
        set;
    } = TimeSpan.FromSeconds(100);

    /// <summary>
    /// The copy shares the same Uri instance, which is immutable, so the two copies stay
    /// independent.
    /// </summary>
    internal HttpEndpointSettings Clone() => new()
    {
        BaseAddress = BaseAddress,
        Timeout = Timeout,
    };

    internal void Validate(string name)
    {
        // Relative addresses and other schemes such as ftp fail here; Uri.Scheme is lowercase, so
        // comparing it to the constants is enough.
        if (this.BaseAddress is null
            || !this.BaseAddress.IsAbsoluteUri
            || (this.BaseAddress.Scheme != Uri.UriSchemeHttp && this.BaseAddress.Scheme != Uri.UriSchemeHttps))
        {
            throw new ValidationException($"Http:Endpoints:{name}:BaseAddress must be an absolute HTTP or HTTPS URI.");
        }

        // InfiniteTimeSpan is -1 ms, so it must be let through before the non-positive test would
        // reject it.
        if (this.Timeout != System.Threading.Timeout.InfiniteTimeSpan
            && (this.Timeout <= TimeSpan.Zero || this.Timeout > MaximumHttpClientTimeout))
        {
            throw new ValidationException(
                $"Http:Endpoints:{name}:Timeout must be positive, no greater than {MaximumHttpClientTimeout}, or infinite.");
        }
    }
}
