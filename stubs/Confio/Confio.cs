/*
 * Stand-in for the Confio settings host, which no package registry serves: only the members
 * that Ixvidor.Http uses.
 */
namespace Confio;

/// <summary>
/// Names the configuration section that the marked settings class binds from.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class SettingsSectionAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}

/// <summary>
/// Settings that the host checks after binding.
/// </summary>
public interface IValidatableSettings
{
    void Validate();
}

/// <summary>
/// Marks a library's source-generated JSON context so that the host can find it.
/// </summary>
public interface ISettingsContext
{
}
