namespace JTool.Media.Playlists.Formatters
{
    using System.Xml;

    /// <summary>
    /// Represent a xml-based playlist formatter.
    /// </summary>
    public abstract class XmlBasedFormatter : IFormatter
    {
        /// <summary>
        /// Gets the namespace of the xml node.
        /// </summary>
        protected abstract Dictionary<string, string> ImportNameSpace { get; }
        /// <summary>
        /// Gets the xpath of the xml node.
        /// </summary>
        protected abstract string ImportXPath { get; }
        /// <summary>
        /// Gets the content of header.
        /// </summary>
        protected abstract string ExportHeaderXml { get; }
        /// <summary>
        /// Gets the xml element of the items.
        /// </summary>
        protected abstract string ExportItemXml { get; }
        /// <summary>
        /// Gets the content of footer.
        /// </summary>
        protected abstract string ExportFooterXml { get; }
        /// <inheritdoc/>
        public abstract string FormatName { get; }

        /// <inheritdoc/>
        public bool Export(string path, IEnumerable<string> list, bool overwrite = false)
        {
            if (File.Exists(path) && !overwrite) {
                return false;
            }

            using (var writer = new StreamWriter(path)) {
                writer.WriteLine(this.ExportHeaderXml);
                foreach (var item in list) {
                    // Items are HTML-encoded before being put into the template, so characters
                    // such as '&' and '"' cannot break the markup. The XML parser decodes them again on import.
                    writer.WriteLine(string.Format(this.ExportItemXml, System.Net.WebUtility.HtmlEncode(item)));
                }

                writer.WriteLine(this.ExportFooterXml);
            }

            return true;
        }
        /// <inheritdoc/>
        public IEnumerable<string> Import(string path)
        {
            if (!File.Exists(path)) {
                return null;
            }

            XmlDocument doc = new();
            doc.Load(path);

            XmlNodeList nodes;
            // A null namespace map selects without a manager. An empty map, as ASX and WPL return,
            // still creates one that adds nothing.
            if (this.ImportNameSpace is null) {
                nodes = doc.SelectNodes(this.ImportXPath);
            }
            else {
                var manager = new XmlNamespaceManager(doc.NameTable);
                foreach (var item in this.ImportNameSpace) {
                    manager.AddNamespace(item.Key, item.Value);
                }
                nodes = doc.SelectNodes(this.ImportXPath, manager);
            }

            // InnerText is already decoded by the XML parser.
            return nodes?.OfType<XmlNode>().Select(n => n.InnerText) ?? [];
        }
    }
}
