using System.Windows.Media;

namespace JTool.Media.Players;

/// <summary>
/// A player over WPF's <see cref="MediaPlayer"/>. It must be created and used on a thread with a dispatcher.
/// </summary>
public class WindowsMediaPlayer : PlayerBase
{
    private readonly MediaPlayer _player = new();

    public WindowsMediaPlayer()
    {
        _player.MediaEnded += Player_MediaEnded;
        _player.MediaFailed += Player_MediaFailed;
    }

    protected override bool InternalOpen(string path)
    {
        // MediaPlayer opens asynchronously: a file it cannot play is reported later by MediaFailed.
        // A playlist entry may be a URI (file:///..., http://...): it opens as it is, and a plain path as a full path.
        _player.Open(Uri.TryCreate(path, UriKind.Absolute, out var uri) ? uri : new Uri(System.IO.Path.GetFullPath(path)));
        return true;
    }

    protected override bool InternalClose()
    {
        _player.Close();
        return true;
    }

    protected override bool InternalPlay()
    {
        _player.Play();
        return true;
    }

    protected override bool InternalStop()
    {
        _player.Stop();
        return true;
    }

    protected override bool InternalPause()
    {
        _player.Pause();
        return true;
    }

    public override void Dispose()
    {
        Close();

        _player.MediaEnded -= Player_MediaEnded;
        _player.MediaFailed -= Player_MediaFailed;
        _player.Close();

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gives -1 until the media has opened and its duration is known.
    /// </summary>
    protected override int GetLength()
        => _player.NaturalDuration.HasTimeSpan ? (int)_player.NaturalDuration.TimeSpan.TotalMilliseconds : -1;

    protected override int GetPosition()
        => (int)_player.Position.TotalMilliseconds;

    protected override bool SetBalance(double balance)
    {
        _player.Balance = balance;
        return true;
    }

    protected override bool SetPosition(int pos)
    {
        _player.Position = TimeSpan.FromMilliseconds(pos);
        return true;
    }

    protected override bool SetSpeed(double speed)
    {
        _player.SpeedRatio = speed;
        return true;
    }

    protected override bool SetVolume(double vol)
    {
        _player.Volume = vol;
        return true;
    }

    private void Player_MediaEnded(object? sender, EventArgs e)
    {
        // The player is left at the end of the media, so it is rewound first: a later Play starts
        // from the beginning, as after Stop.
        _player.Stop();
        OnPlaybackCompleted(EventArgs.Empty);
    }

    private void Player_MediaFailed(object? sender, ExceptionEventArgs e)
    {
        // The state is set before the event, so an Error handler sees Error and may Close.
        ChangeState(PlayerState.Error);
        OnError(e.ErrorException.HResult, e.ErrorException.Message);
    }
}
