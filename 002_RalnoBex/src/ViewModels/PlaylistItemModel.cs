namespace RalnoBex.ViewModels;

/// <summary>
/// One entry of the playlist. A class, not a record: the lists find items by reference, so two
/// entries of the same file stay apart.
/// </summary>
public class PlaylistItemModel(string path)
{
    public string Path { get; } = path;

    public string Title { get; } = path.GetTitle();
}
