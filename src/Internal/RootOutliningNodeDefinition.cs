namespace QuaneniaSoftware.Internal {

  /// <summary>
  /// Represents the outlining node definition used for top-level elements.
  /// </summary>
  internal class RootOutliningNodeDefinition : ElementOutliningNodeDefinition {
    /// <summary>
    /// Initializes a new instance of the <see cref="RootOutliningNodeDefinition"/> class.
    /// </summary>
    public RootOutliningNodeDefinition() {
      // Clearing this keeps top-level folds from being treated as implementation regions.
      IsImplementation = false;
    }
  }
}
