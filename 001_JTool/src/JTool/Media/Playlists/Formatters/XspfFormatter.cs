namespace JTool.Media.Playlists.Formatters
{
    using System.Collections.Generic;

    /// <summary>
    /// Represent a XML Shareable Playlist Format(*.xspf) formatter.
    /// </summary>
    public class XspfFormatter : XmlBasedFormatter
    {
        /// <inheritdoc/>
        protected override Dictionary<string, string> ImportNameSpace => new() { { "x", "http://xspf.org/ns/0/" } };
        /// <inheritdoc/>
        public override string FormatName => "XML Shareable Playlist Format";
        /// <inheritdoc/>
        protected override string ImportXPath => "/x:playlist/x:trackList/x:track/x:location";
        /// <inheritdoc/>
        protected override string ExportHeaderXml => $"<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<playlist version=\"1\" xmlns=\"http://xspf.org/ns/0/\">\n\t<trackList>";
        /// <inheritdoc/>
        protected override string ExportItemXml => "\t\t<track>\n\t\t\t<location>{0}</location>\n\t\t</track>";
        /// <inheritdoc/>
        protected override string ExportFooterXml => "\t</trackList>\n</playlist>";
    }
}
