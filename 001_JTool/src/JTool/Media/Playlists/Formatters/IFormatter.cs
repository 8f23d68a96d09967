using System.Collections.Generic;
using JTool.Media.Playlists;

namespace JTool.Media.Playlists.Formatters;

/// <summary>
/// Represents the file format of the playlist.
/// </summary>
/// <remarks>
/// Please note that because there are few players that can choose the format of the list,
/// so only two formats are considered for import. But these two formats are playable in most players.
/// <para>These two formats are:</para>
/// <para>.wpl - The format of Windows Media Player or MAUI (that's also XML format). Created by Microsoft.</para>
/// <para>.m3u - The format that suports by many player (Include .m3u8, .m3u+ formats). Create and default on WinAmp.</para>
/// <para>More information: https://en.wikipedia.org/wiki/Playlist#File_formats_for_playlists</para>
/// </remarks>
public interface IFormatter
{
    /// <summary>
    /// Gets the name of format type.
    /// </summary>
    string FormatName { get; }




    /// <summary>
    /// Imports playlist from file.
    /// </summary>
    /// <param name="path">The playlist file path.</param>
    /// <returns>The playlist content.</returns>
    IEnumerable<string> Import(string path);

    /// <summary>
    /// Exports playlist.
    /// </summary>
    /// <param name="path">The output path for a file.</param>
    /// <param name="list">The content of a playlist.</param>
    /// <param name="overwrite">true to overwrite the file.</param>
    /// <returns>Returns true if output succeeded, if not, return false.</returns>
    bool Export(string path, IEnumerable<string> list, bool overwrite = false);
}
