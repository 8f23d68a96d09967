namespace JTool.Media.Playlists.Formatters
{
    /// <summary>
    /// Represent a museArc Playlist(*.pls) wrapper.
    /// </summary>
    public class PlsFormatter : IFormatter
    {
        /// <inheritdoc/>
        public string FormatName => "museArc Playlist";

        /// <inheritdoc/>
        public bool Export(string path, IEnumerable<string> list, bool overwrite = false)
        {
            if (File.Exists(path) && !overwrite) {
                return false;
            }

            var i = 0;
            using var writer = new StreamWriter(path);
            writer.WriteLine("[playlist]");
            foreach (var item in list) {
                // Numbering starts at 1, so after the loop i equals the number of entries written.
                writer.WriteLine($"File{++i}={item}");
            }

            writer.WriteLine($"NumberOfEntries={i}\nVersion=2");

            return true;
        }
        /// <inheritdoc/>
        public IEnumerable<string> Import(string path)
        {
            using var reader = new StreamReader(path);
            List<string> list = [];
            while (!reader.EndOfStream) {
                var line = reader.ReadLine()?.Trim();
                if (string.IsNullOrWhiteSpace(line) is false && line.StartsWith("File", StringComparison.CurrentCultureIgnoreCase)) {
                    var parts = line.Split('=', 2);
                    // Only the first '=' splits, so a path containing '=' is kept whole.
                    // Lines starting with "File" also match NumberOfEntries only if their prefix
                    // is File, so other keys are ignored.
                    if (parts.Length == 2) {
                        list.Add(parts[1]);
                    }
                }
            }

            return list;
        }
    }
}
