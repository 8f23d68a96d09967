/*
 * Keeps the lyric display options as plain values and converts them to and from LyricModel with
 * explicit casts. Timing, opacity, sizes, offsets and the font style, stretch and weight pass
 * through unchanged. The font name becomes a FontFamily, and the font, stroke and ruby colours are
 * strings turned into brushes with ToBrush. Casting back reads the family's Source and each
 * brush's Color, so after a round trip colour names are stored as #AARRGGBB text.
 */
using RalnoBex.ViewModels;
using System.Windows;
using System.Windows.Media;

namespace RalnoBex.Settings
{
    /// <summary>
    /// 歌詞設定
    /// </summary>
    public class LyricSetting
    {
        /// <summary>
        /// 顯示模式
        /// </summary>
        public LyricMode Mode { get; set; }

        /// <summary>
        /// 延遲
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// 初始不透明度
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// 自動隱藏等待秒數
        /// </summary>
        public double AutoHideSeconds { get; set; }

        /// <summary>
        /// 字型
        /// </summary>
        public string Font { get; set; } = string.Empty;

        /// <summary>
        /// 字色
        /// </summary>
        public string FontColor { get; set; } = "White";

        /// <summary>
        /// 字形大小
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 字形樣式
        /// </summary>
        public FontStyle FontStyle { get; set; }

        /// <summary>
        /// 字形伸縮
        /// </summary>
        public FontStretch FontStretch { get; set; }
        
        /// <summary>
        /// 字形粗細
        /// </summary>
        public FontWeight FontWeight { get; set; }
        
        /// <summary>
        /// 描邊色
        /// </summary>
        public string StrokeColor { get; set; } = "Black";
        
        /// <summary>
        /// 描邊粗細
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// 注音字色
        /// </summary>
        public string RubyColor { get; set; } = "White";

        /// <summary>
        /// 注音文字大小
        /// </summary>
        public double RubySize { get; set; }
        
        /// <summary>
        /// 注音文字偏移
        /// </summary>
        public double RubyOffset { get; set; }

        /// <summary>
        /// 沒在播的歌詞大小相對於文字大小的比例
        /// </summary>
        public double SubLyricRatio { get; set; }

        /// <summary>
        /// 沒在播的歌詞的注音文字偏移
        /// </summary>
        public double SubRubyOffset { get; set; }

        /// <summary>
        /// Builds a new LyricModel each time it is called. Font is turned into a FontFamily by
        /// name, and FontColor, StrokeColor and RubyColor go through ToBrush. Offset, Opacity,
        /// AutoHideSeconds and the size and offset values are copied with no range checks, so
        /// whatever was stored reaches the model as it is.
        /// </summary>
        public static explicit operator LyricModel(LyricSetting s)
        {
            return new LyricModel()
            {
                Mode = s.Mode,
                Offset = s.Offset,
                Opacity = s.Opacity,
                AutoHideSeconds = s.AutoHideSeconds,
                Font = new FontFamily(s.Font),
                FontSize = s.FontSize,
                FontBrush = s.FontColor.ToBrush(),
                FontStretch = s.FontStretch,
                FontStyle = s.FontStyle,
                FontWeight = s.FontWeight,
                StrokeBrush = s.StrokeColor.ToBrush(),
                StrokeThickness = s.StrokeThickness,
                RubyBrush = s.RubyColor.ToBrush(),
                RubyOffset = s.RubyOffset,
                RubySize = s.RubySize,
                SubLyricRatio = s.SubLyricRatio,
                SubRubyOffset = s.SubRubyOffset
            };
        }

        /// <summary>
        /// Font is set from FontFamily.Source, the name string the family was built from, so a
        /// family made from a name reads back as that same name. FontBrush, StrokeBrush and
        /// RubyBrush must all be set, since each one's Color is read. Color.ToString writes them as
        /// #AARRGGBB, so White becomes "#FFFFFFFF".
        /// </summary>
        public static explicit operator LyricSetting(LyricModel m)
        {
            return new LyricSetting()
            {
                Mode = m.Mode,
                Offset = m.Offset,
                Opacity = m.Opacity,
                AutoHideSeconds = m.AutoHideSeconds,
                Font = m.Font.Source,
                FontSize = m.FontSize,
                FontColor = m.FontBrush.Color.ToString(),
                FontStretch = m.FontStretch,
                FontStyle = m.FontStyle,
                FontWeight = m.FontWeight,
                StrokeColor = m.StrokeBrush.Color.ToString(),
                StrokeThickness = m.StrokeThickness,
                RubyColor = m.RubyBrush.Color.ToString(),
                RubyOffset = m.RubyOffset,
                RubySize = m.RubySize,
                SubLyricRatio = m.SubLyricRatio,
                SubRubyOffset = m.SubRubyOffset
            };
        }
    }
}
