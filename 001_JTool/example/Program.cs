using JTool.Media.Playlists;
using JTool.Media.Playlists.Formatters;

// Converts a playlist: the input's format is read from its content, the output's from its extension.
if (args.Length != 2)
{
    Console.Error.WriteLine("Usage: dotnet run --project 001_JTool/example -- <in playlist> <out playlist>");
    return 1;
}

var playlist = Playlist.Load(args[0]);
Playlist.Save(args[1], playlist, new AutoFormatter(), overwrite: true);

foreach (var entry in playlist)
    Console.WriteLine(entry);
return 0;
