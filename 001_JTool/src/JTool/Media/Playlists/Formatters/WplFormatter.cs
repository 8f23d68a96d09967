namespace JTool.Media.Playlists.Formatters
{
    using System.Collections.Generic;

    /// <summary>
    /// Represent a Windows Media Player Playlist(*.wpl) formatter.
    /// </summary>
    public class WplFormatter : XmlBasedFormatter
    {
        /// <inheritdoc/>
        protected override Dictionary<string, string> ImportNameSpace => new(0);
        /// <inheritdoc/>
        public override string FormatName => "Windows Media Player Playlist";
        /// <inheritdoc/>
        protected override string ImportXPath => "/smil/body/seq/media/@src";
        /// <inheritdoc/>
        protected override string ExportHeaderXml => $"<?wpl version=\"1.0\"?>\n<smil>\n\t<head />\n\t<body>\n\t\t<seq>";
        /// <inheritdoc/>
        protected override string ExportItemXml => "\t\t\t<media src=\"{0}\" />";
        /// <inheritdoc/>
        protected override string ExportFooterXml => "\t\t</seq>\n\t</body>\n</smil>";
    }
}
