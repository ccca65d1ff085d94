using Confio;
using System.Text.Json.Serialization;

namespace Ixvidor.Http;

[JsonSerializable(typeof(HttpSettings))]
internal partial class HttpSettingsContext : JsonSerializerContext, ISettingsContext
{
}
