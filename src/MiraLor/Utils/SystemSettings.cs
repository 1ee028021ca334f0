using System.Globalization;

namespace MiraLor.Utils;

/// <summary>
/// Regional settings of the current user.
/// </summary>
public static class SystemSettings
{
  /// <summary>
  /// The two-letter code of the current region, e.g. "US".
  /// </summary>
  public static string GetRegion()
  {
    return RegionInfo.CurrentRegion.TwoLetterISORegionName;
  }

  /// <summary>
  /// The name of the current culture, e.g. "en-US".
  /// </summary>
  public static string GetRegionalFormat()
  {
    return CultureInfo.CurrentCulture.Name;
  }
}
