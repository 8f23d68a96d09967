namespace JTool.Media.Playlists.Formatters
{
	/// <summary>
	/// Represent an Extended M3U/M3U8(*.m3u,*.m3u8) formatter.
	/// </summary>
    public class M3UFormatter : TextBasedFormatter
    {
        /// <inheritdoc/>
        protected override string Header => $"#EXTM3U{'\n'}#EXTENC:UTF-8";
        /// <inheritdoc/>
        protected override string Footer => string.Empty;
        /// <inheritdoc/>
        protected override string CommentStartWith => "#";
        /// <inheritdoc/>
        public override string FormatName => "Extended MP3 URL";
    }
}
