using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace RalnoBex.ViewModels;

/// <summary>
/// Colours the application. Theme merges the named theme; the other types write the theme's own
/// brush keys into the application resources, where they override the merged theme.
/// </summary>
public partial class AppearanceModel : ObservableObject
{
    private const string DEF_THEME_KEY = "Theme.Default";

    /// <summary>
    /// Each background key of the theme with the text key drawn on it.
    /// </summary>
    private static readonly (string Background, string Foreground)[] MAIN_KEYS =
        [("MainBackground", "MainForeground"), ("ListBackground", "ListForeground")];
    private static readonly (string Background, string Foreground) ACCENT_KEY = ("AccentBackground", "AccentForeground");

    private string? _appliedTheme;

    [ObservableProperty] private AppearanceType _type;
    [ObservableProperty] private string _themeName = "Default";
    [ObservableProperty] private SolidColorBrush _primaryBrush = Brushes.Black;
    [ObservableProperty] private SolidColorBrush _seconadaryBrush = Brushes.White;
    [ObservableProperty] private LuminanceMode _luminanceMode;

    /// <summary>
    /// One brush per key of the default theme, edited in the manual colour window.
    /// </summary>
    public ObservableCollection<BrushItemModel> ManualBrushes { get; } = [];

    /// <summary>
    /// Writes the colours into the application resources. Changes apply at once after the model
    /// has loaded; MainModel applies the loaded values once.
    /// </summary>
    public void Apply()
    {
        var res = Application.Current.Resources;
        var theme = (ResourceDictionary)res[DEF_THEME_KEY];

        // Overrides of an earlier apply are dropped so that the merged theme shows again.
        foreach (var key in theme.Keys)
            res.Remove(key);

        if (_appliedTheme != ThemeName)
        {
            Utility.ApplyResource("Theme", ThemeName, "Default", DEF_THEME_KEY);
            _appliedTheme = ThemeName;
        }

        if (ManualBrushes.Count == 0)
        {
            foreach (var key in theme.Keys.OfType<string>().Where(k => theme[k] is SolidColorBrush).Order())
            {
                var item = new BrushItemModel(key, res[key] as SolidColorBrush);
                item.PropertyChanged += (s, e) =>
                {
                    if (Type == AppearanceType.Manual)
                        WriteBrush(item.Key, item.Brush);
                };
                ManualBrushes.Add(item);
            }
        }

        Color primary = PrimaryBrush.Color, secondary = SeconadaryBrush.Color;
        switch (Type)
        {
            case AppearanceType.Monochrome:
                foreach (var pair in MAIN_KEYS.Append(ACCENT_KEY))
                    WritePair(pair, PrimaryBrush, primary);
                break;

            case AppearanceType.AutoColoration:
                foreach (var pair in MAIN_KEYS)
                    WritePair(pair, PrimaryBrush, primary);
                WritePair(ACCENT_KEY, SeconadaryBrush, secondary);
                break;

            case AppearanceType.AutoGradient:
                // Text on the gradient follows the colour halfway along it.
                var middle = Color.FromArgb((byte)((primary.A + secondary.A) / 2), (byte)((primary.R + secondary.R) / 2),
                    (byte)((primary.G + secondary.G) / 2), (byte)((primary.B + secondary.B) / 2));
                foreach (var pair in MAIN_KEYS)
                    WritePair(pair, new LinearGradientBrush(primary, secondary, 90), middle);
                WritePair(ACCENT_KEY, SeconadaryBrush, secondary);
                break;

            case AppearanceType.Manual:
                foreach (var item in ManualBrushes)
                    res[item.Key] = item.Brush;
                break;
        }

        if (Global.Model is not null)
            Global.OverwriteNotifierResource();
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        if (Global.Model is not null)
            Apply();
    }

    private void WritePair((string Background, string Foreground) pair, Brush background, Color shade)
    {
        var res = Application.Current.Resources;
        res[pair.Background] = background;
        res[pair.Foreground] = shade.GetGrayscaleMode(LuminanceMode) is GrayscaleMode.Darkest or GrayscaleMode.Dark
            ? Brushes.White
            : Brushes.Black;
    }

    private static void WriteBrush(string key, Brush brush)
    {
        Application.Current.Resources[key] = brush;
        Global.OverwriteNotifierResource();
    }
}
