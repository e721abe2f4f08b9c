namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {

  using QuaneniaSoftware.Internal;
  using QuaneniaSoftware.Text.Languages.Xml;
  using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor;
  using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;
  using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Represents a <see cref="IQuickInfoProvider"/> implementation for Xml code.
  /// </summary>
  public class XmlQuickInfoProvider : QuickInfoProviderBase {

    /// <summary>
    /// Returns the context for the specified <see cref="IEditorView"/> at the specified offset.
    /// </summary>
    /// <param name="view">The <see cref="IEditorView"/> that is the source for which a context is being requested.</param>
    /// <param name="offset">The offset at which to retrieve the context.</param>
    /// <returns>The context.</returns>
    public override object GetContext(IEditorView view, int offset) {
      return XmlSyntaxLanguage.CreateXmlContext(view, offset);
    }

    /// <summary>
    /// Called when an IntelliPrompt session is opening.
    /// </summary>
    /// <param name="session">The <see cref="IQuickInfoSession"/> being opened.</param>
    /// <returns><see langword="true"/> to allow the IntelliPrompt session to open; otherwise, <see langword="false"/>.</returns>
    protected virtual bool OnSessionOpening(IQuickInfoSession session) {
      if (session == null)
        throw new ArgumentNullException(nameof(session));

      return true;
    }

    /// <summary>
    /// Returns an <see cref="IEnumerable{Type}"/> that contains context <see cref="Type"/> instances that this provider applies to.
    /// </summary>
    protected override IEnumerable<Type> ContextTypes { get { return new Type[] { typeof(IXmlContext), }; } }

    /// <summary>
    /// Requests an IntelliPrompt session based on specified parameters.
    /// </summary>
    /// <param name="view">The view for which to open an IntelliPrompt session.</param>
    /// <param name="context">The context relevant to the offset from which this provider may opt to open a session.</param>
    /// <returns><see langword="true"/> if a session was opened; otherwise <see langword="false"/>.</returns>
    protected override bool RequestSession(IEditorView view, object context) {
      if (view == null)
        throw new ArgumentNullException(nameof(view));

      // Try to get Xml context
      IXmlContext xmlContext = context as IXmlContext;
      // A session needs the context's range to anchor the tip, so contexts without one open
      // nothing.
      if ((xmlContext != null) && xmlContext.InitializationSnapshotRange.HasValue) {
        QuickInfoSession session = new QuickInfoSession();
        session.Context = context;

        HtmlContentProviderBase contentProvider = null;

        // Determine which content provider to use based on the context
        switch (xmlContext.Type) {
          case XmlContextType.TagName:
            contentProvider = new ElementHierarchyContentProvider(view.HighlightingStyleRegistry, xmlContext);
            break;
          case XmlContextType.AttributeName:
            contentProvider = new AttributeContentProvider(view.HighlightingStyleRegistry, xmlContext);
            break;
        }

        // Check if a provider was established
        if (contentProvider != null) {
          // Set the context background color to match the background
          contentProvider.SetBackgroundColor(view.DefaultBackgroundColor);

          // Set the content
          session.Content = contentProvider.GetContent();
        }

        // Subclasses may cancel here; the session also stays closed when there is no content to
        // show.
        if (OnSessionOpening(session) && (session.Content != null)) {
          // Update the view's scroll position if not tracking the pointer so that the
          // tip that will be displayed on screen is always completely visible
          if (!CanTrackPointerInput)
            view.Scroller.ScrollToCaret();

          // Use an offset range which covers the entire context
          session.Open(view, xmlContext.InitializationSnapshotRange.Value);
          return true;
        }
      }

      return false;
    }
  }
}
