/*
 * Holds the stored appearance choices and converts them to and from AppearanceModel with explicit
 * casts. Colours are kept as strings and go through ToBrush on the way in. On the way out each
 * brush's Color is written back with Color.ToString, so a name such as "Black" returns as its hex
 * form "#FF000000".
 */
using RalnoBex.ViewModels;

namespace RalnoBex.Settings
{
    /// <summary>
    /// 外觀設定
    /// </summary>
    public class AppearanceSetting
    {
        /// <summary>
        /// 配色類型
        /// </summary>
        public AppearanceType Type { get; set; }

        /// <summary>
        /// 主題名稱，<see cref="AppearanceType.Theme"/>模式才採用
        /// </summary>
        public string ThemeName { get; set; } = "Default";
        
        /// <summary>
        /// 自定義主色
        /// </summary>
        public string PrimaryColor { get; set; } = "Black";
        
        /// <summary>
        /// 自定義副色
        /// </summary>
        public string SeconadaryColor { get; set; } = "White";
        
        /// <summary>
        /// 亮度模式
        /// </summary>
        public LuminanceMode LuminanceMode { get; set; }

        /// <summary>
        /// Type, ThemeName and LuminanceMode are copied unchanged. The defaults "Black" and "White"
        /// apply to PrimaryColor and SeconadaryColor when nothing else was set.
        /// </summary>
        public static explicit operator AppearanceModel(AppearanceSetting s)
        {
            return new AppearanceModel()
            {
                Type = s.Type,
                ThemeName = s.ThemeName,
                PrimaryBrush = s.PrimaryColor.ToBrush(),
                SeconadaryBrush = s.SeconadaryColor.ToBrush(),
                LuminanceMode = s.LuminanceMode
            };
        }

        /// <summary>
        /// Both model brushes must be set, since each one's Color is read. The new setting keeps
        /// only colour text and holds no reference to the brushes.
        /// </summary>
        public static explicit operator AppearanceSetting(AppearanceModel m)
        {
            return new AppearanceSetting()
            {
                Type = m.Type,
                ThemeName = m.ThemeName,
                PrimaryColor = m.PrimaryBrush.Color.ToString(),
                SeconadaryColor = m.SeconadaryBrush.Color.ToString(),
                LuminanceMode = m.LuminanceMode
            };
        }
    }
}
