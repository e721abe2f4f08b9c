namespace QuaneniaSoftware.Internal {
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Text.Languages.Xml;
  using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
  using QuaneniaSoftware.Text.Parsing;
  using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining.Implementation;

  /// <summary>
  /// Represents an implementation of a <see cref="IOutliningSource"/> for Xml.
  /// </summary>
  internal class XmlOutliningSource : RangeOutliningSourceBase {
    #region Private Property Backers...

    /// <summary>
    /// The definitions are shared by every source instance and created once by the static
    /// constructor.
    /// </summary>
    private static OutliningNodeDefinition elementDefinition;
    private static OutliningNodeDefinition rootElementDefinition;

    #endregion

    /// <summary>
    /// Initializes the <see cref="XmlOutliningSource"/> class.
    /// </summary>
    static XmlOutliningSource() {
      elementDefinition = new ElementOutliningNodeDefinition();
      rootElementDefinition = new RootOutliningNodeDefinition();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlOutliningSource"/> class.
    /// </summary>
    /// <param name="parseData">The <see cref="IXmlParseData"/> whose elements get folds.</param>
    public XmlOutliningSource(IXmlParseData parseData)
      : base(parseData.Snapshot) {
      // The compilation unit's children are the top-level elements
      foreach (IAstNode astNode in parseData.Ast.Children)
        AddElements(astNode, 0);
    }

    /// <summary>
    /// Adds child nodes for a range.
    /// </summary>
    /// <param name="astNode">The <see cref="IAstNode"/> from which to add child nodes.</param>
    /// <param name="level">The current nest level</param>
    private void AddElements(IAstNode astNode, int level) {
      if (astNode != null) {
        if (astNode.Id == XmlAstNodeId.Element) {
          Element element = astNode as Element;
          if (element != null) {
            // Only elements with content get a fold; empty and self-closing ones are skipped, and
            // so are their nonexistent children.
            if ((element.Content != null) && element.Content.HasNodes) {
              // Add the element
              if ((element.StartOffset.HasValue) && (element.EndTag != null) && (element.EndTag.EndOffset.HasValue))
                AddNode(
                  new TextRange(element.StartOffset.Value + 1 + (element.Name != null ? element.Name.Length : 0), element.EndTag.EndOffset.Value - 1),
                  (level == 0) ? XmlOutliningSource.rootElementDefinition : XmlOutliningSource.elementDefinition);

              // Now recurse
              foreach (IAstNode childAstNode in element.Content.Nodes)
                AddElements(childAstNode, level + 1);
            }
          }
        }
      }
    }
  }
}
