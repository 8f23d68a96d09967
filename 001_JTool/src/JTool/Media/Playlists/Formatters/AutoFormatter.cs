/*
 * Picks a concrete playlist formatter for each call and passes the call on to it. Import chooses
 * by sniffing the file's first non-empty line, and Export chooses by the target path's extension.
 * Either way, anything unrecognised falls back to PlainTextFormatter.
 */
namespace JTool.Media.Playlists.Formatters
{
    /// <summary>
    /// Determine the playlist formatter automatically and import or export it.
    /// </summary>
    public class AutoFormatter : IFormatter
    {
        /// <inheritdoc/>
        public string FormatName => nameof(AutoFormatter);

        /// <inheritdoc/>
        public virtual IEnumerable<string> Import(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) {
                throw new ArgumentNullException(nameof(path));
            }

            // A missing file throws here, where the concrete formatters' Import would return null
            // instead.
            if (!File.Exists(path)) {
                throw new IOException($"{path} not exist.");
            }

            return this.DetermineFormatterViaContent(path)
                       .Import(path);
        }
        /// <inheritdoc/>
        public virtual bool Export(string path, IEnumerable<string> list, bool overwrite = false)
        {
            // Null or empty paths throw, while a whitespace-only path passes this check.
            if (path is not { Length: > 0 }) {
                throw new ArgumentNullException(nameof(path));
            }

            ArgumentNullException.ThrowIfNull(list);

            return this.DetermineFormatterViaExtentionName(path)
                       .Export(path, list, overwrite);
        }

        protected virtual IFormatter DetermineFormatterViaContent(string path)
        {
            using (StreamReader reader = new(path)) {
                string line;
                // Reading continues past blank lines until a line with text is found or the stream
                // ends. An empty file leaves line null.
                do {
                    line = reader.ReadLine()?.Trim();
                }
                while
                (string.IsNullOrEmpty(line) && reader.EndOfStream is false);

                // Only the first four characters are compared, in upper case, so "#extm3u" selects
                // M3U. Lines shorter than four characters go to plain text.
                return line is null || line.Length < 4
                     ? new PlainTextFormatter()
                     : line[..4].ToUpper() switch
                       {
                           "<ASX" => new AsxFormatter(),
                           "#EXT" => new M3UFormatter(),
                           @"MPCP" => new MpcplFormatter(),
                           "[PLA" => new PlsFormatter(),
                           "<?WP" => new WplFormatter(),
                           @"<?XM" => new XspfFormatter(),
                           _ => new PlainTextFormatter()
                       };
            }
        }
        protected virtual IFormatter DetermineFormatterViaExtentionName(string path)
        {
            // Keys are four-character endings, such as "PCPL" for .mpcpl and "M3U8" for .m3u8.
            // Unmatched extensions are written as plain text.
            return StringExtension.Right(Path.GetExtension(path), 4).ToUpper() switch
            {
                ".ASX" => new AsxFormatter(),
                ".M3U" => new M3UFormatter(),
                "M3U8" => new M3UFormatter(),
                "PCPL" => new MpcplFormatter(),
                ".PLS" => new PlsFormatter(),
                ".WPL" => new WplFormatter(),
                "XSPF" => new XspfFormatter(),
                _ => new PlainTextFormatter()
            };
        }
    }
}
