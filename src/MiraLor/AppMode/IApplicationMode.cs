/*
 * Application mode contract combining premium and winback status with view mode, a
 * save-with-watermark flag and document read-only and new-in-session updates.
 */
using QuareFen.Monetization.Premium;

namespace MiraLor.AppMode;

public interface IApplicationMode : IPremiumState, IWinbackStatus
{
  event EventHandler<ApplicationModeChangedEventArgs>? ModeChanged;
  event EventHandler? SaveWithWatermarkChanged;

  ViewModeService ViewMode { get; }

  bool SaveWithWatermark { get; }

  void UpdateDocumentIsReadOnly(bool readOnly);

  void UpdateIsDocumentCreatedInThisSession(bool isCreatedInThisSession);
}
