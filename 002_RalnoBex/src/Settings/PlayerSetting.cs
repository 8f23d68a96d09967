namespace RalnoBex.Settings
{
    /// <summary>
    /// 播放器設定
    /// </summary>
    public class PlayerSetting
    {
        /// <summary>
        /// 最愛路徑
        /// </summary>
        public string? BookmarkPath { get; set; }
        
        /// <summary>
        /// 左右聲道
        /// </summary>
        public double Balance { get; set; }

        /// <summary>
        /// 是否顯示時
        /// </summary>
        public bool DisplayHour { get; set; }

        /// <summary>
        /// 檔案系統根目錄
        /// </summary>
        public string FileSystemDrive { get; set; } = Environment.CurrentDirectory;

        /// <summary>
        /// 檔案系統導航至路徑
        /// </summary>
        public string FileSystemPath { get; set; } = Environment.CurrentDirectory;

        /// <summary>
        /// 播放速度
        /// </summary>
        public double PlaySpeed { get; set; } = 1d;

        /// <summary>
        /// 音量
        /// </summary>
        public double Volume { get; set; } = 1d;

        /// <summary>
        /// 時間四捨五入位數
        /// </summary>
        public byte DisplayDecimalPlaces { get; set; } = 2;
    }
}
