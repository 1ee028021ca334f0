/*
 * Asks which in-apps have already consumed their trial on a device; the result may be null.
 */
namespace MiraLor.WebServices;

public interface ITrialConsumptionService
{
  Task<Dictionary<string, bool>?> IsTrialConsumed(string deviceId, IEnumerable<string> inApps);
}
