/*
 * Stores one-off edition settings and a writable premium-expired flag.
 */
namespace MiraLor.AppMode;

public interface IApplicationModeSettings
{
  bool IsOneOff { get; }
  string OneOffEdition { get; }
  bool IsPremiumExpired { get; set; }

  void UpdateOneOffSettings(bool isOneOff, string oneOffEdition);
}
