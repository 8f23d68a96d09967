/*
 * Gathers all the settings sections into one root object and converts it to and from MainModel.
 * Sections that have their own cast use it. The general and player sections are spread out
 * instead: paths and time format go onto MainModel itself, logging and system-usage options onto a
 * DebugModel, and balance, speed and volume onto a PlayerHelper that wraps Global.Player. Every
 * section starts as a default instance, so a fresh Setting can be cast without meeting a null
 * section.
 */
using RalnoBex.ViewModels;
using JTool.Helpers;

namespace RalnoBex.Settings
{
    /// <summary>
    /// Json檔設定
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// 外觀設定
        /// </summary>
        public AppearanceSetting Appearance { get; set; } = new AppearanceSetting();

        /// <summary>
        /// 一般設定
        /// </summary>
        public GeneralSetting General { get; set; } = new GeneralSetting();

        /// <summary>
        /// 歌詞設定
        /// </summary>
        public LyricSetting Lyric { get; set; } = new LyricSetting();

        /// <summary>
        /// 通知設定
        /// </summary>
        public NotifierSetting Notifier { get; set; } = new NotifierSetting();

        /// <summary>
        /// 播放器設定
        /// </summary>
        public PlayerSetting Player { get; set; } = new PlayerSetting();

        /// <summary>
        /// 播放表設定
        /// </summary>
        public PlaylistSetting Playlist { get; set; } = new PlaylistSetting();
        
        /// <summary>
        /// 介面設定
        /// </summary>
        public UiSetting Ui { get; set; } = new UiSetting();

        /// <summary>
        /// Builds a PlayerHelper around Global.Player as it stands when the cast runs, and gives it
        /// the stored Balance, PlaySpeed and Volume. The other sections go through their own casts
        /// in the order they are written here.
        /// </summary>
        public static explicit operator MainModel(Setting s)
        {
            var player = s.Player;
            return new MainModel()
            {
                BookmarkPath = player.BookmarkPath,
                FileSystemDrive = player.FileSystemDrive,
                FileSystemPath = player.FileSystemPath,
                TimeFormatDisplayHour = player.DisplayHour,
                TimeFormatDecimalPlaces = player.DisplayDecimalPlaces,
                IconSet = s.General.IconSet,
                Language = s.General.Language,
                Appearance = (AppearanceModel)s.Appearance,
                Debug = new DebugModel()
                {
                    OutputLog = s.General.OutputLog,
                    SystemUsageFilter = s.General.SystemUsageFilter
                },
                Lyric = (LyricModel)s.Lyric,
                Notifier = (NotifierModel)s.Notifier,
                Player = new PlayerHelper(Global.Player)
                {
                    Balance = player.Balance,
                    Speed = player.PlaySpeed,
                    Volume = player.Volume,
                },
                Playlist = (PlaylistModel)s.Playlist,
                Ui = (UiModel)s.Ui
            };
        }

        /// <summary>
        /// The result is detached from the model, because the general and player sections are built
        /// new. m.Debug and m.Player must be set, since their members are read. Balance, Speed and
        /// Volume come from the model's PlayerHelper, so the new setting holds the current playback
        /// values.
        /// </summary>
        public static explicit operator Setting(MainModel m)
        {
            var player = m.Player;
            return new Setting()
            {
                Appearance = (AppearanceSetting)m.Appearance,
                General = new GeneralSetting()
                {
                    IconSet = m.IconSet,
                    Language = m.Language,
                    OutputLog = m.Debug.OutputLog,
                    SystemUsageFilter = m.Debug.SystemUsageFilter
                },
                Lyric = (LyricSetting)m.Lyric,
                Notifier = (NotifierSetting)m.Notifier,
                Player = new PlayerSetting()
                {
                    BookmarkPath = m.BookmarkPath,
                    FileSystemDrive = m.FileSystemDrive,
                    FileSystemPath = m.FileSystemPath,
                    DisplayHour = m.TimeFormatDisplayHour,
                    DisplayDecimalPlaces = m.TimeFormatDecimalPlaces,
                    Balance = player.Balance,
                    PlaySpeed = player.Speed,
                    Volume = player.Volume
                },
                Playlist = (PlaylistSetting)m.Playlist,
                Ui = (UiSetting)m.Ui
            };
        }
    }
}
