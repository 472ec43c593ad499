// Replaces Best.HTTP (v3)'s Best.HTTP.Request.Settings namespace, which the game only imports.
namespace Best.HTTP.Request.Settings
{
    /// <summary>Empty: present only so that `using Best.HTTP.Request.Settings;` resolves.</summary>
    internal static class SettingsNamespace
    {
    }
}
