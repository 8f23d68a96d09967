/*
 * Pairs a fixed key with a brush. The generated Brush property raises change notifications, and a
 * null brush becomes Transparent.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Media;

namespace RalnoBex.ViewModels;

public partial class BrushItemModel : ObservableObject
{
    public string Key { get; }

    [ObservableProperty]
    private SolidColorBrush _brush;

    public BrushItemModel(string key, SolidColorBrush? brush = null)
    {
        this.Key = key;
        _brush = brush ?? Brushes.Transparent;
    }
}
