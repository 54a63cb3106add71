// Stand-in for Plugin.Media (not served here): the code only imports its namespaces.
namespace Plugin.Media { internal static class CrossMedia { } }
namespace Plugin.Media.Abstractions { internal class MediaFile { } }
