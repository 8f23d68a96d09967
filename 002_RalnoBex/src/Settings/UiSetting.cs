/*
 * Keeps the placement of the main window and the lyric window, plus three pane widths, and
 * converts them to and from UiModel. Positions and sizes are stored as Point and Size and split
 * into Left, Top, Width and Height on the model. Pane widths are stored as plain numbers and
 * become star GridLengths, so they are relative weights, not pixels. Widths of 2, 1 and 1 give the
 * first pane twice the share of each of the others, and the defaults of 1 give all three equal
 * weight.
 */
using RalnoBex.ViewModels;
using System.Windows;

namespace RalnoBex.Settings
{
    /// <summary>
    /// 介面設定
    /// </summary>
    public class UiSetting
    {
        /// <summary>
        /// 歌詞置頂
        /// </summary>
        public bool LyricTopmost { get; set; } = true;
        
        /// <summary>
        /// 歌詞座標
        /// </summary>
        public Point LyricPosition { get; set; }
        
        /// <summary>
        /// 歌詞尺寸
        /// </summary>
        public Size LyricSize { get; set; } = new Size(800, 160);

        /// <summary>
        /// 主視窗置頂
        /// </summary>
        public bool WindowTopmost { get; set; } = true;
        
        /// <summary>
        /// 主視窗座標
        /// </summary>
        public Point WindowPosition { get; set; }
        
        /// <summary>
        /// 主視窗尺寸
        /// </summary>
        public Size WindowSize { get; set; } = new Size(800, 450);

        /// <summary>
        /// 目錄樹寬度
        /// </summary>
        public double DirectoryTreeWidth { get; set; } = 1;

        /// <summary>
        /// 檔案列表寬度
        /// </summary>
        public double FileListWidth { get; set; } = 1;

        /// <summary>
        /// 歌單寬度
        /// </summary>
        public double PlaylistWidth { get; set; } = 1;

        /// <summary>
        /// LyricPosition and WindowPosition default to (0, 0), and the sizes to 800×160 and
        /// 800×450. These values pass straight to the model's Left, Top, Width and Height.
        /// </summary>
        public static explicit operator UiModel(UiSetting s)
        {
            return new UiModel
            {
                DirectoryTreeWidth = new GridLength(s.DirectoryTreeWidth, GridUnitType.Star),
                FileListWidth = new GridLength(s.FileListWidth, GridUnitType.Star),
                PlaylistWidth = new GridLength(s.PlaylistWidth, GridUnitType.Star),
                LyricTopmost = s.LyricTopmost,
                LyricLeft = s.LyricPosition.X,
                LyricTop = s.LyricPosition.Y,
                LyricHeight = s.LyricSize.Height,
                LyricWidth = s.LyricSize.Width,
                WindowTopmost = s.WindowTopmost,
                WindowLeft = s.WindowPosition.X,
                WindowTop = s.WindowPosition.Y,
                WindowHeight = s.WindowSize.Height,
                WindowWidth = s.WindowSize.Width
            };
        }

        /// <summary>
        /// Only GridLength.Value is kept; the unit is not stored, and the load cast always treats
        /// the number as a star weight. A width of 2* is written as 2.
        /// </summary>
        public static explicit operator UiSetting(UiModel m)
        {
            return new UiSetting
            {
                DirectoryTreeWidth = m.DirectoryTreeWidth.Value,
                FileListWidth = m.FileListWidth.Value,
                PlaylistWidth = m.PlaylistWidth.Value,
                LyricTopmost = m.LyricTopmost,
                LyricPosition = new Point(m.LyricLeft, m.LyricTop),
                LyricSize = new Size(m.LyricWidth, m.LyricHeight),
                WindowTopmost = m.WindowTopmost,
                WindowPosition = new Point(m.WindowLeft, m.WindowTop),
                WindowSize = new Size(m.WindowWidth, m.WindowHeight)
            };
        }
    }
}
