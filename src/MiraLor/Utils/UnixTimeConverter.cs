namespace MiraLor.Utils;

public static class UnixTimeConverter
{
  /// <summary>
  /// Converts Unix seconds to a UTC DateTime.
  /// </summary>
  public static DateTime FromUnixTimestampInSeconds(long timestamp)
  {
    return DateTime.UnixEpoch.AddSeconds(timestamp);
  }
}
