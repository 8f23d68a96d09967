namespace JTool.Media.Players;

/// <summary>
/// The delegate that is attached to <see cref="IPlayer.ErrorAcquired"/> event.
/// </summary>
public delegate void PlayerErrorHandler(object sender, ErrorEventArgs e);
