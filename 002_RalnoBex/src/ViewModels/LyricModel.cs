/*
 * View model for a lyric display that loads a media file's lyric file and optional second lyric
 * file, picks the displayed lines for a playback timestamp according to the mode, and handles
 * offset, timestamp and save commands. Lyric loading fills Primary and Secondary and records their
 * paths, and UpdateLyricText then reads those collections into PrimaryText and SecondaryText. The
 * font, stroke and ruby properties drive a measured line height, with the sub-line values derived
 * from the main ones through SubLyricRatio. Status messages all go out through the Global model's
 * popup with the lyric event type.
 */
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JTool;
using JTool.Media.Lyrics;

namespace RalnoBex.ViewModels;

public partial class LyricModel : ObservableObject
{
    [ObservableProperty] private string? _primaryFile;
    [ObservableProperty] private string? _secondaryFile;

    /// <summary>
    /// Natural heights of one main line and one sub line, measured by UpdateDesiredHeight.
    /// </summary>
    [ObservableProperty] private double _desiredHeight;
    [ObservableProperty] private double _subDesiredHeight;

    [ObservableProperty] private bool _isToolbarVisible;
    /// <summary>
    /// Distinct from Primary.Offset: AdjustLyricTime multiplies it by 1000 and subtracts it from
    /// the player position before looking up a line.
    /// </summary>
    [ObservableProperty] private double _offset;

    public bool IsLyricLoaded => PrimaryFile != null;
    public Lyrics Primary { get; } = new Lyrics();
    public Lyrics Secondary { get; } = new Lyrics();

    [ObservableProperty] string _primaryText = string.Empty;
    [ObservableProperty] string _secondaryText = string.Empty;

    [ObservableProperty] double _subFontSize = 30;
    [ObservableProperty] double _subRubySize = 12;
    [ObservableProperty] double _subStrokeThickness = 3;

    [ObservableProperty] LyricMode _mode = LyricMode.Hybrid;
    [ObservableProperty] double _opacity = 1;
    [ObservableProperty] double _autoHideSeconds = 3;

    [ObservableProperty] FontFamily _font = new("Tahoma");
    [ObservableProperty] double _fontSize = 40;
    [ObservableProperty] SolidColorBrush _fontBrush = Brushes.White;
    [ObservableProperty] System.Windows.FontStyle _fontStyle = System.Windows.FontStyles.Normal;
    [ObservableProperty] System.Windows.FontStretch _fontStretch = System.Windows.FontStretches.Normal;
    [ObservableProperty] System.Windows.FontWeight _fontWeight = System.Windows.FontWeights.Normal;

    [ObservableProperty] double _strokeThickness = 4;
    [ObservableProperty] SolidColorBrush _strokeBrush = Brushes.Black;

    [ObservableProperty] double _rubySize = 16;
    [ObservableProperty] SolidColorBrush _rubyBrush = Brushes.White;
    [ObservableProperty] double _rubyOffset = -10;

    /// <summary>
    /// Scales the sub line from the main line: 40 * 0.75 = 30, 4 * 0.75 = 3 and 16 * 0.75 = 12,
    /// matching the sub defaults.
    /// </summary>
    [ObservableProperty] double _subLyricRatio = 0.75;
    [ObservableProperty] double _subRubyOffset = -8;

    /// <summary>
    /// Field initializers have already run, so the heights are measured from the default font
    /// settings.
    /// </summary>
    public LyricModel() => UpdateDesiredHeight();

    private void UpdateDesiredHeight()
    {
        // A throwaway control measured with a fixed sample string, so the height depends only on
        // the font settings.
        var element = new JTool.Controls.RubyTextBlock
        {
            FontFamily = Font,
            FontSize = FontSize,
            FontStretch = FontStretch,
            FontStyle = FontStyle,
            FontWeight = FontWeight,
            RubyFontSize = RubySize,
            RubyBaselineOffset = RubyOffset,
            StrokeThickness = StrokeThickness,
            Text = "pfj※國(をる)qy"
        };
        // An infinite size lets the control report its unconstrained height.
        element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        DesiredHeight = element.DesiredSize.Height;

        // The same control is reused for the sub line, so it keeps the main font family, style,
        // stretch and weight.
        element.FontSize = SubFontSize;
        element.RubyFontSize = SubRubySize;
        element.RubyBaselineOffset = SubRubyOffset;
        element.StrokeThickness = SubStrokeThickness;
        element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        SubDesiredHeight = element.DesiredSize.Height;
    }

    [RelayCommand]
    private void AdjustLyricOffset(object o)
    {
        // Input that is null or does not parse as an integer is ignored with no message.
        if (o is null || !o.TryParseInt32(out var t)) return;
        if (!IsLyricLoaded)
        {
            Popup("LyricNotExistStatus", NotifyType.Warning);
            return;
        }

        var previous = Primary.Offset;
        Primary.Offset += t;
        // Offsets are shown divided by 1000: from 0 with t = 500, the popup shows 0 and 0.5.
        Popup("LyricOffsetChangedStatus", NotifyType.Information, previous / 1000.0, Primary.Offset / 1000.0);
    }

    [RelayCommand]
    private void AdjustLyricTime(object o)
    {
        if (o is null || !o.TryParseInt32(out var t)) return;
        if (!IsLyricLoaded)
        {
            Popup("LyricNotExistStatus", NotifyType.Warning);
            return;
        }

        // Example: position 12345 with Offset 0.5 gives (12345 - 500) / 10 = 1184.5, truncated to
        // 1184 by the int cast.
        var time = (int)((Global.Player.Position - Offset * 1000) / 10);
        var text = Primary[time];
        if (text is null) return;

        // The reported change is t / 100.0, so t = 50 shows as 0.5.
        if (Primary.AdjustTime(time, t, default(TimeConflictSolution)))
            Popup("LyricTimestampChangedStatus", NotifyType.Information, text, t / 100.0);
        else
            Popup("LyricTimestampChangeFailedStatus", NotifyType.Information, text);
    }


    [RelayCommand]
    private void LoadLyric()
    {
        var file = Global.Model.CurrentMediaFile;
        // A missing current media file also reports the disabled status, not the missing-lyric
        // one.
        if (Mode is LyricMode.Disabled || file is null)
        {
            Popup("LyricDisabledStatus", NotifyType.Information);
            return;
        }

        LoadLyric(file);
        if (!IsLyricLoaded)
            Popup("LyricNotExistStatus", NotifyType.Warning);
    }

    [RelayCommand]
    private void SaveLyric()
    {
        if (Mode is LyricMode.Disabled)
        {
            Popup("LyricDisabledStatus", NotifyType.Information);
            return;
        }

        if (PrimaryFile is null)
        {
            Popup("LyricNotExistStatus", NotifyType.Warning);
            return;
        }

        if (Primary.SaveToLrc(PrimaryFile, true, true))
            Popup("LyricSavedStatus", NotifyType.Success, PrimaryFile);
        else
            Popup("LyricSaveFailedStatus", NotifyType.Warning, PrimaryFile);
    }

    public static void EnsureTopmost()
    {
        // Only acts when topmost is already on; setting it false then true makes the value really
        // change rather than assigning the same value.
        var ui = Global.Model.Ui;
        if (!ui.LyricTopmost) return;

        ui.LyricTopmost = false;
        ui.LyricTopmost = true;
    }

    public void LoadLyric(string media)
    {
        // State is cleared first, so a failed load leaves IsLyricLoaded false and no stale text on
        // screen.
        PrimaryFile = null;
        SecondaryFile = null;
        PrimaryText = string.Empty;
        SecondaryText = string.Empty;

        if (Mode is LyricMode.Disabled || string.IsNullOrEmpty(media)) return;

        var file = media.GetLyricFilename();
        if (!Primary.LoadFromLrc(file)) return;
        PrimaryFile = file;
        Popup("LyricLoadedStatus", NotifyType.Information, file);

        // The second file is read only after the first loaded, and only in SubLyric or Hybrid
        // mode.
        if (Mode is not (LyricMode.SubLyric or LyricMode.Hybrid)) return;

        file = media.GetSubLyricFilename();
        if (!Secondary.LoadFromLrc(file)) return;
        SecondaryFile = file;
        Popup("LyricLoadedStatus", NotifyType.Information, file);
    }

    public void UpdateLyricText(int timestamp)
    {
        // Disabled has no case here, so the current texts are left unchanged.
        switch (Mode)
        {
            case LyricMode.Standard:
                PrimaryText = Primary[timestamp] ?? string.Empty;
                break;

            case LyricMode.DoubleLine:
                UpdateDoubleLineLyricText(timestamp);
                break;

            case LyricMode.SubLyric:
                UpdateSubLyricText(timestamp);
                break;

            case LyricMode.Hybrid:
                // Hybrid shows the second file when one was loaded and otherwise two consecutive
                // lines of the first.
                if (SecondaryFile is null)
                    UpdateDoubleLineLyricText(timestamp);
                else
                    UpdateSubLyricText(timestamp);
                break;
        }
    }

    private void UpdateDoubleLineLyricText(int t)
    {
        // Takes two entries for the timestamp, filling the main and second display lines.
        var result = Primary.GetLyrics(t, 2);
        PrimaryText = result[0];
        SecondaryText = result[1];
    }

    private void UpdateSubLyricText(int t)
    {
        PrimaryText = Primary[t] ?? string.Empty;
        // Without a second file, SecondaryText keeps its value; LoadLyric and mode changes have
        // already cleared it.
        if (SecondaryFile is not null)
            SecondaryText = Secondary[t] ?? string.Empty;
    }

    private static void Popup(string name, NotifyType type, params object[] args)
        => Global.Model.Popup(name, NotifierEventType.Lyric, type, args);

    /// <summary>
    /// Every new main line reasserts the topmost setting of the lyric window.
    /// </summary>
    partial void OnPrimaryTextChanged(string value) => EnsureTopmost();

    /// <summary>
    /// Empties both lines so text from the old mode does not linger.
    /// </summary>
    partial void OnModeChanged(LyricMode value) => PrimaryText = SecondaryText = string.Empty;

    partial void OnFontChanged(FontFamily value) => UpdateDesiredHeight();

    /// <summary>
    /// Changing the main size rescales the sub size before re-measuring both heights.
    /// </summary>
    partial void OnFontSizeChanged(double value)
    {
        SubFontSize = value * SubLyricRatio;
        UpdateDesiredHeight();
    }

    partial void OnStrokeThicknessChanged(double value)
    {
        SubStrokeThickness = value * SubLyricRatio;
        UpdateDesiredHeight();
    }

    partial void OnRubySizeChanged(double value)
    {
        SubRubySize = value * SubLyricRatio;
        UpdateDesiredHeight();
    }

    partial void OnRubyOffsetChanged(double value) => UpdateDesiredHeight();

    /// <summary>
    /// A new ratio recomputes all three sub values from the current main values, replacing any sub
    /// values set directly.
    /// </summary>
    partial void OnSubLyricRatioChanged(double value)
    {
        SubFontSize = value * FontSize;
        SubStrokeThickness = value * StrokeThickness;
        SubRubySize = value * RubySize;
        UpdateDesiredHeight();
    }

    partial void OnSubRubyOffsetChanged(double value) => UpdateDesiredHeight();
}
