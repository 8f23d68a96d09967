/*
 * Window bound to Global.Model whose close requests are cancelled and turned into Hide, so the
 * same instance can be shown again. Dispose sets a flag first, so its Close call is not cancelled.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace RalnoBex.Views;

public partial class ManualColorWindow : Window, IDisposable
{
    public static Brush TransparentBrush { get; } = BrushExtension.CreateTransparentBrush(10);

    public ManualColorWindow()
    {
        this.InitializeComponent();
        this.DataContext = Global.Model;
    }

    public void Dispose()
    {
        _isDisposing = true;
        GC.SuppressFinalize(this);
        this.Close();
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        if (_isDisposing)
            return;

        e.Cancel = true;
        this.Hide();
    }

    private bool _isDisposing;
}
