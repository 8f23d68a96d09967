using CommunityToolkit.Mvvm.ComponentModel;
using JTool.Media.Players;

namespace RalnoBex.ViewModels;

/// <summary>
/// Binds the player's settings to the views. Position and Length are in seconds, as the seek
/// slider and its tooltip use them; the player works in milliseconds.
/// </summary>
public partial class PlayerHelper : ObservableObject
{
    private readonly PlayerBase _player;

    public PlayerHelper(PlayerBase player)
    {
        _player = player;
        _player.StateChanged += (s, e) =>
        {
            OnPropertyChanged(nameof(State));
            Refresh();
        };
    }

    public double Balance
    {
        get => _player.Balance;
        set => SetProperty(_player.Balance, value, _player, (p, v) => p.Balance = v);
    }

    public double Speed
    {
        get => _player.Speed;
        set => SetProperty(_player.Speed, value, _player, (p, v) => p.Speed = v);
    }

    public double Volume
    {
        get => _player.Volume;
        set => SetProperty(_player.Volume, value, _player, (p, v) => p.Volume = v);
    }

    public double Position
    {
        get => _player.Position / 1000d;
        set => SetProperty(Position, value, _player, (p, v) => p.Position = (int)(v * 1000));
    }

    /// <summary>
    /// 0 while the length is unknown, so the slider has no range until the media has opened.
    /// </summary>
    public double Length => Math.Max(_player.Length, 0) / 1000d;

    public PlayerState State => _player.State;

    /// <summary>
    /// Tells the views that the position and length moved on; the playback timer calls it.
    /// </summary>
    public void Refresh()
    {
        OnPropertyChanged(nameof(Position));
        OnPropertyChanged(nameof(Length));
    }
}
