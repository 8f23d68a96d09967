namespace JTool.Media.Playlists.Formatters
{
    /// <summary>
    /// Represent a plain text(*.txt) formatter.
    /// </summary>
    public class PlainTextFormatter : TextBasedFormatter
    {
        /// <inheritdoc/>
        public override string FormatName => "Plain Text";
        /// <inheritdoc/>
        protected override string Header => string.Empty;
        /// <inheritdoc/>
        protected override string Footer => string.Empty;
        /// <inheritdoc/>
        protected override string CommentStartWith => string.Empty;
    }
}
