// Stands in for the ToastNotifications package (only what RalnoBex uses).
namespace ToastNotifications.Lifetime;

/// <summary>
/// Closes each toast after a fixed time and the oldest one when a new toast would exceed the
/// maximum count.
/// </summary>
public class TimeAndCountBasedLifetimeSupervisor(TimeSpan notificationLifetime, MaximumNotificationCount maximumNotificationCount)
{
    /// <summary>
    /// How long a toast stays open.
    /// </summary>
    internal TimeSpan NotificationLifetime { get; } = notificationLifetime;

    /// <summary>
    /// The most toasts open at once.
    /// </summary>
    internal int MaximumCount { get; } = maximumNotificationCount.Count;
}
