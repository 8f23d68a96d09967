/*
 * A borderless lyric window bound to the shared model whose toolbar hides itself. Entering the
 * window shows the toolbar and stops the timer, leaving starts the timer, and the first tick hides
 * the toolbar and stops the timer again. The interval follows AutoHideSeconds through
 * PropertyChanged.
 */
using RalnoBex.ViewModels;
using JTool.Helpers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace RalnoBex.Views;

public partial class LyricWindow : Window
{
    private readonly BorderlessWindowHelper HELPER;
    /// <summary>
    /// Read in a field initializer, so Global.Model must already exist when this window is
    /// constructed.
    /// </summary>
    private readonly DispatcherTimer TIMER = new()
    {
        Interval = TimeSpan.FromSeconds(Global.Model.Lyric.AutoHideSeconds)
    };

    public LyricWindow()
    {
        InitializeComponent();

        DataContext = Global.Model;

        HELPER = new(this)
        {
            Title = border,
            BottomLeftCorner = lc,
            BottomRightCorner = rc,
        };

        // AutoHideSecondsで値変更
        Global.Model.Lyric.PropertyChanged += (s, e) =>
        {
            if (e.PropertyName != nameof(LyricModel.AutoHideSeconds))
                return;

            TIMER.Interval = TimeSpan.FromSeconds(Global.Model.Lyric.AutoHideSeconds);
        };

        // 一定時間後にツールバー非表示
        TIMER.Tick += (s, e) =>
        {
            TIMER.Stop();
            Global.Model.Lyric.IsToolbarVisible = false;
        };
    }

    private void Window_MouseEnter(object sender, MouseEventArgs e)
    {
        TIMER.Stop();
        Global.Model.Lyric.IsToolbarVisible = true;
    }

    private void Window_MouseLeave(object sender, MouseEventArgs e) => TIMER.Start();

    /// <summary>
    /// Each time the window loses activation, it asks the model to restore topmost placement.
    /// </summary>
    private void Window_Deactivated(object sender, EventArgs e) => LyricModel.EnsureTopmost();
}
