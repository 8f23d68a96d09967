// Stands in for the ToastNotifications package (only what RalnoBex uses).
namespace ToastNotifications.Lifetime;

/// <summary>
/// The most toasts a notifier shows at once.
/// </summary>
public class MaximumNotificationCount
{
    /// <summary>
    /// The count itself.
    /// </summary>
    internal int Count { get; }

    private MaximumNotificationCount(int count)
    {
        this.Count = count;
    }

    /// <summary>
    /// Allows at most <paramref name="count"/> toasts at once.
    /// </summary>
    public static MaximumNotificationCount FromCount(int count) => new(count);
}
