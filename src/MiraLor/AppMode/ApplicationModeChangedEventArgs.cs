/*
 * Carries the before and after snapshots that ApplicationMode compared when it raised ModeChanged.
 */
namespace MiraLor.AppMode;

public class ApplicationModeChangedEventArgs : EventArgs
{
    public ApplicationModeChangedEventArgs(ApplicationModeSnapshot oldMode, ApplicationModeSnapshot newMode)
    {
        OldMode = oldMode;
        NewMode = newMode;
    }

    public ApplicationModeSnapshot OldMode { get; }
    public ApplicationModeSnapshot NewMode { get; }
}
