namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
  using QuaneniaSoftware.Internal;
  using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
  using QuaneniaSoftware.Text.Parsing;
  using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining;

  /// <summary>
  /// Represents an outliner for Xml.
  /// </summary>
  public class XmlOutliner : IOutliner {
    /// <summary>
    /// Gets an outlining source for the specified <see cref="ITextSnapshot"/>.
    /// </summary>
    /// <param name="snapshot">An <see cref="ITextSnapshot"/> for which to get the outlining source.</param>
    /// <returns>A <see cref="IOutliningSource"/>; or <see langword="null"/> if no source is available for the specified snapshot.</returns>
    public IOutliningSource GetOutliningSource(ITextSnapshot snapshot) {
      if (snapshot != null) {
        ICodeDocument document = snapshot.Document as ICodeDocument;
        if (document != null) {
          IXmlParseData parseData = document.ParseData as IXmlParseData;
          if (parseData != null) {
            XmlOutliningSource outliningSource = new XmlOutliningSource(parseData);
            // The parse data may belong to an older snapshot, so ranges are moved to the requested
            // one before use.
            outliningSource.TranslateTo(snapshot);
            return outliningSource;
          }
        }
      }
      // Null is returned when the document has no XML parse data yet.
      return null;
    }

    /// <summary>
    /// Gets the automatic update trigger for this outliner.
    /// </summary>
    /// <value>An <see cref="AutomaticOutliningUpdateTrigger"/> value indicating the automatic outlining update trigger for this outliner.</value>
    public AutomaticOutliningUpdateTrigger UpdateTrigger { get { return AutomaticOutliningUpdateTrigger.ParseDataChanged; } }
  }
}
