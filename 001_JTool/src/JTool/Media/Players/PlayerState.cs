namespace JTool.Media.Players;

/// <summary>
/// Represents a state of a player.
/// </summary>
public enum PlayerState
{
    /// <summary>
    /// An error has occured.
    /// </summary>
    Error = -1,

    /// <summary>
    /// An unknown or unexecptable error has occured.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// A player has not been loaded.
    /// </summary>
    NoMedia = 1,

    /// <summary>
    /// A player is loading a media.
    /// </summary>
    Loading = 2,

    /// <summary>
    /// A player is not playing a media.
    /// </summary>
    Stopped = 3,

    /// <summary>
    /// A player is playing a media.
    /// </summary>
    Playing = 4,

    /// <summary>
    /// A player has been paused.
    /// </summary>
    Paused = 5,

    /// <summary>
    /// A player is setting it's position.
    /// </summary>
    Seeking = 6
}
