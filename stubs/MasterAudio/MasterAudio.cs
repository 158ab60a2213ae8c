// Stand-in for the MasterAudio plug-in: only its namespace, which the scripts import and do not use.
namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// Placeholder so that the namespace exists; the scripts call nothing in it.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}
