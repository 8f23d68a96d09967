using RalnoBex.ViewModels;

namespace RalnoBex.Settings
{
    /// <summary>
    /// 一般性設定
    /// </summary>
    public class GeneralSetting
    {
        /// <summary>
        /// 圖標集
        /// </summary>
        public string IconSet { get; set; } = "Dingbat";

        /// <summary>
        /// 語系
        /// </summary>
        public string Language { get; set; } = "zh-TW";

        /// <summary>
        /// 啟用記錄
        /// </summary>
        public bool OutputLog { get; set; }

        /// <summary>
        /// 系統資訊
        /// </summary>
        public SystemUsageType SystemUsageFilter { get; set; }
    }
}
