namespace JTool.Media.Players;

/// <summary>
/// The delegate that is attached to <see cref="PlayerBase.StateChanged"/> event.
/// </summary>
public delegate void PlayerStateChangedHandler(object sender, StateChangedEventArgs e);
