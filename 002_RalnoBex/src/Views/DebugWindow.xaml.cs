/*
 * A debug window bound to the shared model that hides instead of closing, so Global's single Lazy
 * instance can be shown again; only Dispose, which sets the flag before calling Close, really
 * closes it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace RalnoBex.Views;

public partial class DebugWindow : Window, IDisposable
{
    public static Brush TransparentBrush { get; } = BrushExtension.CreateTransparentBrush(10);
    private bool _isDisposing = false;

    public DebugWindow()
    {
        InitializeComponent();

        DataContext = Global.Model;
    }

    public void Dispose()
    {
        _isDisposing = true;
        GC.SuppressFinalize(this);
        Close();
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        if (_isDisposing)
            return;

        e.Cancel = true;
        Hide();
    }
}
