/*
 * Polls IPersonalPromoAdmission.HasPersonalPromo on a one-shot System.Timers.Timer and raises
 * PromoAvailabilityChanged when the value flips. Start records the current value and schedules the
 * first check for the next occurrence of the startup time of day. After that, each tick re-arms
 * the same timer with checkIntervalMs, which is one day by default. timerLock guards replacing,
 * stopping and re-arming the timer, so a Stop or a later Start wins over a tick already in
 * progress.
 */
using System.Runtime.CompilerServices;
using System.Timers;
using Timer = System.Timers.Timer;

namespace MiraLor.Controls.Dialogs.PersonalPromo;

public class PersonalPromoMonitoring : IPersonalPromoMonitoring
{
    private readonly IPersonalPromoAdmission personalPromoAdmission;
    /// <summary>
    /// Used to re-arm the timer after every tick, and for the first delay when the current time of
    /// day equals the startup time.
    /// </summary>
    private readonly double checkIntervalMs;
    private readonly object timerLock = new();

    private Timer? promoTimer;
    private bool oldHasPersonalPromo;

    [OverloadResolutionPriority(1)]
    public PersonalPromoMonitoring(IPersonalPromoAdmission personalPromoAdmission)
        : this(personalPromoAdmission, TimeSpan.FromDays(1).TotalMilliseconds)
    {
    }

    public PersonalPromoMonitoring(IPersonalPromoAdmission personalPromoAdmission, double checkIntervalMs)
    {
        this.personalPromoAdmission = personalPromoAdmission;
        this.checkIntervalMs = checkIntervalMs;
    }

    public event EventHandler? PromoAvailabilityChanged;

    public void Start(DateTime startupDate)
    {
        oldHasPersonalPromo = personalPromoAdmission.HasPersonalPromo;

        TimeSpan timeForNextCheck;
        // startupDate's time of day is used as given, with no conversion to UTC before it is
        // compared with UtcNow.
        TimeSpan currentTimeOfDay = DateTime.UtcNow.TimeOfDay;
        TimeSpan startupTimeOfDay = startupDate.TimeOfDay;

        if (currentTimeOfDay > startupTimeOfDay)
        {
            // Example: startup at 08:00 and now 10:00 gives 24h - 2h = 22h, so the next check is
            // at 08:00 tomorrow.
            timeForNextCheck = TimeSpan.FromDays(1) - (currentTimeOfDay - startupTimeOfDay);
        }
        else if (currentTimeOfDay < startupTimeOfDay)
        {
            // Example: startup at 08:00 and now 06:00 gives 2h.
            timeForNextCheck = startupTimeOfDay - currentTimeOfDay;
        }
        else
        {
            timeForNextCheck = TimeSpan.FromMilliseconds(checkIntervalMs);
        }

        lock (timerLock)
        {
            promoTimer?.Stop();
            promoTimer = new Timer(timeForNextCheck.TotalMilliseconds);
            promoTimer.Elapsed += PromoTimer_Elapsed;
            // One tick per Start; the elapsed handler decides whether to re-arm.
            promoTimer.AutoReset = false;
            promoTimer.Start();
        }
    }

    public void Stop()
    {
        lock (timerLock)
        {
            promoTimer?.Stop();
            promoTimer = null;
        }
    }

    protected void OnPromoAvailabilityChanged()
    {
        PromoAvailabilityChanged?.Invoke(this, EventArgs.Empty);
    }

    private void PromoTimer_Elapsed(object? sender, ElapsedEventArgs e)
    {
        // The timer is taken from sender rather than the field, so it can later be compared with
        // whatever promoTimer holds now.
        var timer = (Timer)sender!;
        timer.Stop();

        // Read and event raised outside the lock on a timer thread; handlers must not assume the
        // UI thread.
        bool hasPersonalPromo = personalPromoAdmission.HasPersonalPromo;

        if (oldHasPersonalPromo != hasPersonalPromo)
        {
            oldHasPersonalPromo = hasPersonalPromo;
            OnPromoAvailabilityChanged();
        }

        lock (timerLock)
        {
            // A Stop or a new Start during this tick replaced the timer: leave it stopped.
            if (timer != promoTimer)
            {
                return;
            }

            // From the first tick on, the interval switches from the time-of-day delay to the
            // fixed check interval.
            timer.Interval = checkIntervalMs;
            timer.Start();
        }
    }
}
