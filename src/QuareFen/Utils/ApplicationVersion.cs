using System.Reflection;

namespace QuareFen.Utils;

/// <summary>
/// Version numbers of this library and of the running application.
/// </summary>
public static class ApplicationVersion
{
  public static Version GetCurrentExecutingVersion()
  {
    return typeof(ApplicationVersion).Assembly.GetName().Version;
  }

  /// <summary>
  /// The entry assembly's version; falls back to this library's when there is no entry assembly.
  /// </summary>
  public static string GetApplicationVersion()
  {
    return (Assembly.GetEntryAssembly()?.GetName().Version ?? GetCurrentExecutingVersion()).ToString();
  }
}
