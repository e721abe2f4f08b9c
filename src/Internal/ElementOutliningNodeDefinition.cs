namespace QuaneniaSoftware.Internal {
  using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining.Implementation;

  /// <summary>
  /// Represents the outlining node definition used for elements.
  /// </summary>
  internal class ElementOutliningNodeDefinition : OutliningNodeDefinition {
    /// <summary>
    /// Initializes a new instance of the <see cref="ElementOutliningNodeDefinition"/> class.
    /// </summary>
    public ElementOutliningNodeDefinition() {
      // Element folds are implementation regions.
      IsImplementation = true;
    }
  }
}
