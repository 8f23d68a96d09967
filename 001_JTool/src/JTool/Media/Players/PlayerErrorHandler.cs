namespace JTool.Media.Players;

/// <summary>
/// The delegate that is attached to <see cref="PlayerBase.Error"/> event.
/// </summary>
public delegate void PlayerErrorHandler(object sender, ErrorEventArgs e);
