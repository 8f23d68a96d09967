/*
 * Holds the toast notification options and maps them one to one onto NotifierModel and back with
 * explicit casts. Every member is a bool, double or enum that is copied unchanged, so a round trip
 * gives back equal values. DisplayCorner uses the Corner enum from the ToastNotifications library.
 */
using RalnoBex.ViewModels;
using ToastNotifications.Position;

namespace RalnoBex.Settings
{
    /// <summary>
    /// 通知設定
    /// </summary>
    public class NotifierSetting
    {
        /// <summary>
        /// 啟用通知
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 自動隱藏等待秒數
        /// </summary>
        public double AutoHideSeconds { get; set; }

        /// <summary>
        /// 顯示位置
        /// </summary>
        public Corner DisplayCorner { get; set; }

        /// <summary>
        /// 顯示螢幕
        /// </summary>
        public NotifierScreenMode DisplayScreen { get; set; }

        /// <summary>
        /// 開啟的通知
        /// </summary>
        public NotifierEventType EventFilter { get; set; }

        /// <summary>
        /// Nothing is converted or checked. AutoHideSeconds and the EventFilter flags reach the
        /// model exactly as they were stored.
        /// </summary>
        public static explicit operator NotifierModel(NotifierSetting s)
        {
            return new NotifierModel()
            {
                AutoHideSeconds = s.AutoHideSeconds,
                DisplayCorner = s.DisplayCorner,
                DisplayScreen = s.DisplayScreen,
                EventFilter = s.EventFilter,
                IsEnabled = s.IsEnabled
            };
        }

        /// <summary>
        /// Copies the model's current values into a new setting object and leaves the model
        /// unchanged.
        /// </summary>
        public static explicit operator NotifierSetting(NotifierModel m)
        {
            return new NotifierSetting()
            {
                AutoHideSeconds = m.AutoHideSeconds,
                DisplayCorner = m.DisplayCorner,
                DisplayScreen = m.DisplayScreen,
                EventFilter = m.EventFilter,
                IsEnabled = m.IsEnabled
            };
        }
    }
}
