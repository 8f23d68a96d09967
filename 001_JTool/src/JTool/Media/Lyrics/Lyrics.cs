namespace JTool.Media.Lyrics
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Describes the stamped lines of an LRC file with its tags.
    /// </summary>
    public class Lyrics
    {
        private const string OFFSET_TAG = "offset";

        // Lines sorted by timestamp (centiseconds), and the file's tags in their order, offset aside.
        private readonly List<Lyric> _lyrics = [];
        private readonly List<KeyValuePair<string, string>> _tags = [];

        /// <summary>
        /// Offset of all lines in milliseconds, the LRC <c>[offset:]</c> tag.
        /// A positive offset shows the lines sooner.
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Gets the text of the line shown at the specified time.
        /// </summary>
        /// <param name="time">Time in centiseconds.</param>
        /// <returns>The text of the line, or <see langword="null"/> before the first line.</returns>
        public string? this[int time]
        {
            get {
                var i = IndexAt(time);
                return i < 0 ? null : _lyrics[i].Text;
            }
        }

        /// <summary>
        /// Gets the text of the line shown at the specified time and of the lines after it.
        /// </summary>
        /// <param name="time">Time in centiseconds.</param>
        /// <param name="count">Number of lines to get.</param>
        /// <returns><paramref name="count"/> strings, <see cref="string.Empty"/> where there is no line.</returns>
        public string[] GetLyrics(int time, int count)
        {
            // Before the first line the current line is empty and the next one is the first line.
            var first = IndexAt(time);
            var result = new string[count];
            for (var i = 0; i < count; i++) {
                var j = first + i;
                result[i] = j >= 0 && j < _lyrics.Count ? _lyrics[j].Text : string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Moves the line shown at the specified time.
        /// </summary>
        /// <param name="time">Time in centiseconds.</param>
        /// <param name="shift">Shift of the line in centiseconds.</param>
        /// <param name="solution">
        /// How a conflict with the neighbouring lines is solved. Every value works as
        /// <see cref="TimeConflictSolution.AutoAdjust"/>: the line stops at its neighbours and at 0.
        /// </param>
        /// <returns><see langword="true"/> if a line is shown at <paramref name="time"/>; otherwise, <see langword="false"/>.</returns>
#pragma warning disable CS0618 // Only AutoAdjust is left in use.
        public bool AdjustTime(int time, int shift, TimeConflictSolution solution)
#pragma warning restore CS0618
        {
            var i = IndexAt(time);
            if (i < 0) {
                return false;
            }

            // Stopping at the neighbours keeps the list sorted.
            var min = i > 0 ? _lyrics[i - 1].Timestamp : 0;
            var max = i < _lyrics.Count - 1 ? _lyrics[i + 1].Timestamp : int.MaxValue;
            _lyrics[i].Timestamp = (int)Math.Clamp((long)_lyrics[i].Timestamp + shift, min, max);
            return true;
        }

        /// <summary>
        /// Replaces the content with the lines and tags of an LRC file.
        /// </summary>
        /// <param name="path">Path of the LRC file.</param>
        /// <returns><see langword="true"/> if the file is read; otherwise, <see langword="false"/>, and the content is empty.</returns>
        public bool LoadFromLrc(string path)
        {
            _lyrics.Clear();
            _tags.Clear();
            Offset = 0;

            string[] lines;
            try {
                lines = File.ReadAllLines(path);
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException) {
                return false;
            }

            List<Lyric> list = [];
            foreach (var line in lines) {
                ParseLine(line.Trim(), list);
            }

            // OrderBy is stable, so lines with the same stamp keep the file's order.
            _lyrics.AddRange(list.OrderBy(l => l.Timestamp));
            return true;
        }

        /// <summary>
        /// Saves the tags and the lines to an LRC file.
        /// </summary>
        /// <param name="path">Path of the LRC file.</param>
        /// <param name="overwrite">Whether to replace an existing file.</param>
        /// <param name="backup">Whether to keep the replaced file as <c>path + ".bak"</c>.</param>
        /// <returns><see langword="true"/> if the file is written; otherwise, <see langword="false"/>.</returns>
        public bool SaveToLrc(string path, bool overwrite, bool backup)
        {
            if (File.Exists(path) && !overwrite) {
                return false;
            }

            var sb = new StringBuilder();
            foreach (var tag in _tags) {
                sb.AppendLrcTag(tag.Key, tag.Value);
            }
            // A zero offset is left out.
            sb.AppendLrcTag(OFFSET_TAG, Offset == 0 ? string.Empty : Offset.ToString(CultureInfo.InvariantCulture));
            foreach (var lyric in _lyrics) {
                sb.AppendLine(lyric.ToString());
            }

            try {
                FileExtension.WriteAllTextSafely(path, sb.ToString(), backup ? path + ".bak" : null);
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the index of the last line whose stamp, less the offset, is not after time, or -1.
        /// </summary>
        private int IndexAt(int time)
        {
            // Compared in milliseconds, since stamps are in centiseconds and Offset in milliseconds.
            var t = time * 10L + Offset;
            int lo = 0, hi = _lyrics.Count - 1, found = -1;
            while (lo <= hi) {
                var mid = (lo + hi) / 2;
                if (_lyrics[mid].Timestamp * 10L <= t) {
                    found = mid;
                    lo = mid + 1;
                }
                else {
                    hi = mid - 1;
                }
            }
            return found;
        }

        /// <summary>
        /// Reads the leading bracket groups of a line: stamps give a line each, tags are kept.
        /// </summary>
        private void ParseLine(string line, List<Lyric> list)
        {
            List<int> stamps = [];
            var pos = 0;
            while (pos < line.Length && line[pos] == '[') {
                var end = line.IndexOf(']', pos);
                if (end < 0) {
                    break;
                }

                var content = line[(pos + 1)..end];
                var colon = content.IndexOf(':');
                if (TryParseTime(content, out var time)) {
                    stamps.Add(time);
                }
                else if (colon > 0 && char.IsAsciiLetter(content[0])) {
                    // A tag such as [ar:Artist]; the offset goes to Offset instead.
                    var name = content[..colon].Trim();
                    var value = content[(colon + 1)..].Trim();
                    if (name.Equals(OFFSET_TAG, StringComparison.OrdinalIgnoreCase)) {
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var offset)) {
                            Offset = offset;
                        }
                    }
                    else {
                        _tags.Add(new(name, value));
                    }
                }
                else {
                    // Brackets that are neither a stamp nor a tag belong to the text.
                    break;
                }
                pos = end + 1;
            }

            var text = line[pos..].Trim();
            foreach (var stamp in stamps) {
                list.Add(new Lyric(stamp, text));
            }
        }

        /// <summary>
        /// Parses mm:ss, mm:ss.x, mm:ss.xx or mm:ss.xxx into centiseconds.
        /// </summary>
        private static bool TryParseTime(string s, out int time)
        {
            time = 0;
            var colon = s.IndexOf(':');
            var dot = s.IndexOf('.');
            var secEnd = dot < 0 ? s.Length : dot;
            var frac = dot < 0 ? string.Empty : s[(dot + 1)..];

            if (colon <= 0 || secEnd - colon != 3 || frac.Length > 3 || !frac.All(char.IsAsciiDigit)
                || !int.TryParse(s.AsSpan(0, colon), NumberStyles.None, CultureInfo.InvariantCulture, out var min)
                || !int.TryParse(s.AsSpan(colon + 1, 2), NumberStyles.None, CultureInfo.InvariantCulture, out var sec)
                || sec > 59) {
                return false;
            }

            // The first two digits of the fraction are hundredths: ".5" is 50 and ".345" is 34.
            var cs = frac.Length == 0 ? 0 : int.Parse((frac + "0")[..2], CultureInfo.InvariantCulture);

            time = min * 6000 + sec * 100 + cs;
            return true;
        }
    }
}
