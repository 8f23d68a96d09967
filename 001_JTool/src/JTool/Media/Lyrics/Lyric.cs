namespace JTool.Media.Lyrics
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Text;

    internal static class LyricsExtension
    {
        public static StringBuilder AppendLrcTag(this StringBuilder sb, string tag, string value)
        {
            // Blank or whitespace-only values write nothing, so empty tags are never emitted.
            if (string.IsNullOrWhiteSpace(value) is false) {
                sb.Append('[');
                sb.Append(tag);
                sb.Append(':');
                sb.Append(value);
                sb.AppendLine("]");
            }
            return sb;
        }
    }

    /// <summary>
    /// Describes a timestamp and its corresponding string in lyrics.
    /// </summary>
    public class Lyric
    {
        /// <summary>
        /// Create a timestamp - text object from given timestamp and text
        /// </summary>
        /// <param name="time">
        /// Timestamp of this lyrics. The unit is centi-second,
        /// i.e. 1/100 second.
        /// </param>
        /// <param name="text">Text of this timestamp</param>
        public Lyric(int time, string text)
        {
            Timestamp = time;
            Text = text;
        }
        /// <summary>
        /// Timestamp of this lyrics. The unit is centi-second
        /// </summary>
        public int Timestamp { get; set; }
        /// <summary>
        /// Timestamp formatted as mm:ss.cc.
        /// </summary>
        public string TimestampString
        {
            get {
                // Timestamp is in centiseconds, so 12345 gives "02:03.45". Minutes are not
                // wrapped, so 6000 minutes or more print as more digits.
                return this.Timestamp < 0
                     ? "Error"
                     : $"{this.Timestamp / 6000:00}:{this.Timestamp / 100 % 60:00}.{this.Timestamp % 100:00}";
            }
        }
        /// <summary>
        /// LRC tag of this stamped line.
        /// </summary>
        public string LrcTag
        {
            get {
                // Same format as TimestampString, in square brackets. Negative values give "Error"
                // without brackets.
                return this.Timestamp < 0
                     ? "Error"
                     : $"[{this.Timestamp / 6000:00}:{this.Timestamp / 100 % 60:00}.{this.Timestamp % 100:00}]";
            }
        }
        /// <summary>
        /// String corresponding to this timestamp
        /// </summary>
        public string Text { get; set; }

        public override string ToString()
        {
            return LrcTag + " " + Text;
        }
    }
}
