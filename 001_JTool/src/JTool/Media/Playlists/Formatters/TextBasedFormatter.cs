/*
 * Writes a playlist as one path per line, framed by optional header and footer text. Subclasses
 * supply only Header, Footer, CommentStartWith and FormatName. Import reads the lines back,
 * discarding blank lines, header and footer lines, and comment lines.
 */
namespace JTool.Media.Playlists.Formatters
{
    /// <summary>
    /// Represent a text-based playlist formatter.
    /// </summary>
    public abstract class TextBasedFormatter : IFormatter
    {
        /// <summary>
        /// Gets the header of the text file.
        /// </summary>
        protected abstract string Header { get; }
        /// <summary>
        /// Gets the footer of the text file.
        /// </summary>
        protected abstract string Footer { get; }
        /// <summary>
        /// Gets the character that represent a commet.
        /// </summary>
        protected abstract string CommentStartWith { get; }
        /// <inheritdoc/>
        public abstract string FormatName { get; }

        /// <inheritdoc/>
        public bool Export(string path, IEnumerable<string> list, bool overwrite = false)
        {
            // An existing file is left untouched and false is returned unless overwrite is set.
            if (File.Exists(path) && !overwrite) {
                return false;
            }

            using (StreamWriter writer = new(path)) {
                // Empty header or footer strings write no line, so plain text output holds only
                // the paths.
                if (Header is { Length: > 0 }) {
                    writer.WriteLine(Header);
                }

                foreach (var item in list) {
                    writer.WriteLine(item);
                }

                if (Footer is { Length: > 0 }) {
                    writer.WriteLine(Footer);
                }
            }

            return true;
        }
        /// <inheritdoc/>
        public IEnumerable<string> Import(string path)
        {
            if (!File.Exists(path)) {
                return null;
            }

            using var reader = new StreamReader(path);
            List<string> list = [];
            while (!reader.EndOfStream) {
                var line = reader.ReadLine()?.Trim();
                // Each line is trimmed first, so surrounding spaces in paths are lost. A line
                // found anywhere inside Header or Footer is dropped, as "#EXTM3U" is for M3U. An
                // empty CommentStartWith disables comment filtering.
                if (string.IsNullOrWhiteSpace(line) is false
                    && Header.Contains(line) is false
                    && Footer.Contains(line) is false
                    && (CommentStartWith is not { Length: > 0 } || line.StartsWith(CommentStartWith) is false)) {
                    list.Add(line);
                }
            }

            return list;
        }
    }
}
