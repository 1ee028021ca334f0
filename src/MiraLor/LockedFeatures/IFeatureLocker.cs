/*
 * Decides, for each feature identifier, whether that feature should be locked.
 */
namespace MiraLor.LockedFeatures;

public interface IFeatureLocker
{
  bool ShouldLock(string featureId);
}
