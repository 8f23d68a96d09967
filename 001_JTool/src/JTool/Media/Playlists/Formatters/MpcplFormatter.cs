/*
 * Reads and writes the Media Player Classic playlist layout. Export writes a MPCPLAYLIST line,
 * then two numbered lines per item: a type line and a filename line. Import collects only the
 * filename lines.
 */
namespace JTool.Media.Playlists.Formatters
{
	/// <summary>
	/// Represent a Media Player Classic Playlist(*.mpcpl) wrapper.
	/// </summary>
    public class MpcplFormatter : IFormatter
    {
        /// <inheritdoc/>
        public string FormatName => "Media Player Classic Playlist";

        /// <inheritdoc/>
        public bool Export(string path, IEnumerable<string> list, bool overwrite = false)
        {
            // An existing file is left untouched and false is returned unless overwrite is set.
            if (File.Exists(path) && !overwrite) {
                return false;
            }

            var i = 0;
            using var writer = new StreamWriter(path);
            writer.WriteLine("MPCPLAYLIST");
            foreach (var item in list) {
                // The counter is incremented once per item, so the first item writes "1,type,0"
                // and "1,filename,<path>".
                writer.WriteLine($"{++i},type,0\n{i},filename,{item}");
            }

            return true;
        }
        /// <inheritdoc/>
        public IEnumerable<string> Import(string path)
        {
            // A missing file gives null rather than an empty list.
            if (!File.Exists(path)) {
                return null;
            }

            using var reader = new StreamReader(path);
            List<string> list = [];
            while (!reader.EndOfStream) {
                var line = reader.ReadLine()?.Trim();
                if (string.IsNullOrWhiteSpace(line) is false && line.Contains(",filename,")) {
                    var parts = line.Split(',');
                    if (parts.Length == 3) {
                        list.Add(parts[2]);
                    }
                    else if (parts.Length > 3) {
                        // Paths containing commas split into extra parts and are rejoined. For
                        // example, "2,filename,a,b.mp3" yields "a,b.mp3".
                        list.Add(string.Join(",", parts, 2, parts.Length - 2));
                    }
                }
            }

            return list;
        }
    }
}
