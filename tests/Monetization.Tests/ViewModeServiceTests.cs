/*
 * Checks ViewModeService.Update, which turns seven inputs into view-mode, restricted and editing
 * flags and raises Changed once per call.
 */
using MiraLor.AppMode;
using Xunit;

namespace Monetization.Tests;

public class ViewModeServiceTests
{
  [Theory]
  // config enabled, sign-in to edit, improvements, free, logged, created this session, read-only => view, restricted, editing
  [InlineData(true, true, true, true, true, false, false, false, false, true)]
  [InlineData(true, true, true, true, false, false, false, true, true, true)]
  [InlineData(true, false, false, true, false, true, false, false, false, true)]
  [InlineData(true, false, true, false, false, false, false, false, false, true)]
  [InlineData(false, false, true, true, false, false, true, true, false, false)]
  [InlineData(true, true, true, true, false, false, true, true, false, false)]
  public void Update_DerivesViewModeAndEditing(
    bool enabled, bool signInToEdit, bool improvements, bool free, bool logged, bool createdThisSession, bool readOnly,
    bool viewMode, bool restricted, bool editing)
  {
    var service = new ViewModeService();
    var changed = 0;
    service.Changed += (_, _) => changed++;

    service.Update(enabled, signInToEdit, improvements, free, logged, createdThisSession, readOnly);

    // A free user who is not logged in and did not create the document this session gets
    // restricted view mode with editing still enabled. A read-only document gives view mode
    // without restriction and no editing, whether or not the configuration enables view mode.
    Assert.Equal((viewMode, restricted, editing), (service.IsViewMode, service.IsEditingRestricted, service.IsEditingEnabled));
    Assert.Equal(1, changed);
  }
}
