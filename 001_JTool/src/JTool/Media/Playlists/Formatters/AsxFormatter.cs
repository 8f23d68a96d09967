namespace JTool.Media.Playlists.Formatters
{
    /// <summary>
    /// Represent an Advanced Stream Redirector(*.asx) formatter.
    /// </summary>
    public class AsxFormatter : XmlBasedFormatter
    {
        /// <inheritdoc/>
        protected override Dictionary<string, string> ImportNameSpace => new(0);
        /// <inheritdoc/>
        public override string FormatName => "Advanced Stream Redirector";
        /// <inheritdoc/>
        protected override string ImportXPath => "/asx/entry/ref/@href";
        /// <inheritdoc/>
        protected override string ExportHeaderXml => "<asx version=\"3.0\">";
        /// <inheritdoc/>
        protected override string ExportItemXml => "\t<entry>\n\t\t<ref href=\"{0}\" />\n\t</entry>";
        /// <inheritdoc/>
        protected override string ExportFooterXml => "</asx>";
    }
}
