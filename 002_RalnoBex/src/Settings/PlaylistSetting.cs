/*
 * Stores the playlist file with its loop and random modes, and copies these three values to and
 * from PlaylistModel with explicit casts. No value is converted, so each cast undoes the other.
 */
using RalnoBex.ViewModels;

namespace RalnoBex.Settings
{
    /// <summary>
    /// 播放表設定
    /// </summary>
    public class PlaylistSetting
    {
        /// <summary>
        /// 檔案
        /// </summary>
        public string File { get; set; }

        /// <summary>
        /// 循環模式
        /// </summary>
        public LoopMode LoopMode { get; set; }

        /// <summary>
        /// 隨機模式
        /// </summary>
        public RandomMode RandomMode { get; set; }

        /// <summary>
        /// File has no initializer, so a setting that never had it assigned passes null on to the
        /// model.
        /// </summary>
        public static explicit operator PlaylistModel(PlaylistSetting s)
        {
            return new PlaylistModel()
            {
                LoopMode = s.LoopMode,
                RandomMode = s.RandomMode,
                File = s.File
            };
        }

        public static explicit operator PlaylistSetting(PlaylistModel m)
        {
            return new PlaylistSetting()
            {
                File = m.File,
                LoopMode = m.LoopMode,
                RandomMode = m.RandomMode
            };
        }
    }
}
