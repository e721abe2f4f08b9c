namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
  using QuaneniaSoftware.Internal;
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Text.Languages.Xml;
  using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
  using QuaneniaSoftware.Text.Parsing;
  using QuaneniaSoftware.Text.Parsing.LLParser;
  using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;
  using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Represents an Xml navigable symbol provider.
  /// </summary>
  public class XmlNavigableSymbolProvider : INavigableSymbolProvider {

    /// <summary>
    /// Collects symbols in the specified context.
    /// </summary>
    /// <param name="context">The <see cref="INavigableRequestContext"/> that provides information about the request.</param>
    /// <param name="snapshotOffset">The <see cref="TextSnapshotOffset"/> in which to collect symbols.</param>
    /// <param name="parentSymbol">The <see cref="INavigableSymbol"/> to request children for.</param>
    /// <returns>A <see cref="INavigableSymbolSet"/> or <see langword="null"/> if no symbols are available.</returns>
    public virtual INavigableSymbolSet GetSymbols(INavigableRequestContext context, TextSnapshotOffset snapshotOffset, INavigableSymbol parentSymbol) {
      // Validate parameters
      if (context == null)
        throw new ArgumentNullException(nameof(context));
      // A deleted offset has no position in its snapshot, so it cannot be translated or searched
      // for below.
      if (snapshotOffset.IsDeleted)
        throw new ArgumentOutOfRangeException(nameof(snapshotOffset));

      // Check if this is handling a Navigable Symbol Selector request
      if (context == NavigableRequestContexts.NavigableSymbolSelector) {
        // Get the document
        ICodeDocument document = snapshotOffset.Snapshot.Document as ICodeDocument;
        if (document != null) {
          // Get parse data
          IXmlParseData parseData = document.ParseData as IXmlParseData;
          if ((parseData != null) && (parseData.Ast != null)) {
            // Get symbols
            List<INavigableSymbol> selectorSymbols = new List<INavigableSymbol>();
            // With a parent symbol only that element and its attributes are listed; without one,
            // the elements on the path to the offset and their siblings are listed, so the set is
            // marked partial.
            if (parentSymbol != null)
              // Perform a local symbol collection
              AddNavigableSymbols(
                selectorSymbols,
                parseData.Snapshot ?? snapshotOffset.Snapshot,
                parseData.Ast,
                parentSymbol);
            else
              // Perform a global symbol collection
              AddNavigableSymbols(
                selectorSymbols,
                parseData.Snapshot,
                snapshotOffset,
                parseData.Ast);

            // Return a symbol set with the collection
            return new NavigableSymbolSet(selectorSymbols) { IsPartial = (parentSymbol == null) };
          }
        }
      }

      // Any context other than the selector, or a document without XML parse data or a tree,
      // yields an empty set rather than null.
      return new NavigableSymbolSet(null);
    }

    /// <summary>
    /// Adds the <see cref="INavigableSymbol"/> instances in the specified <see cref="IAstNode"/>.
    /// </summary>
    /// <param name="symbols">The <see cref="IList{INavigableSymbol}"/> to which to add the navigable symbols.</param>
    /// <param name="snapshot">The <see cref="ITextSnapshot"/> representing a snapshot of the text buffer.</param>
    /// <param name="astNode">The <see cref="IAstNode"/> from which to collect navigable symbols.</param>
    /// <param name="parentSymbol">The <see cref="INavigableSymbol"/> representing the parent symbol from which to get children.</param>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private void AddNavigableSymbols(IList<INavigableSymbol> symbols, ITextSnapshot snapshot, IAstNode astNode, INavigableSymbol parentSymbol) {
      if (astNode != null) {
        if (parentSymbol != null) {
          // The navigation offset sits one past the element start (inside the tag name), so it
          // finds the element itself; the range start is used only when no navigation offset was
          // set.
          IAstNode currentNavigableNode = astNode.FindDescendantNode(parentSymbol.NavigationSnapshotOffset?.Offset ?? parentSymbol.SnapshotRange.StartOffset);
          if (currentNavigableNode != null) {
            if (currentNavigableNode.Id == XmlAstNodeId.Element) {
              Element currentElement = currentNavigableNode as Element;
              if (currentElement != null) {
                // Add the current element
                INavigableSymbol symbol = CreateElementSymbol(currentElement, snapshot, 0);
                if (symbol != null)
                  symbols.Add(symbol);
                if (currentElement.HasAttributes) {
                  foreach (ElementAttribute currentAttribute in currentElement.Attributes) {
                    if (currentAttribute != null) {
                      // Attributes are listed one level below their element, which is always level
                      // 0 here.
                      symbol = CreateAttributeSymbol(currentAttribute, snapshot, 1);
                      if (symbol != null)
                        symbols.Add(symbol);
                    }
                  }
                }
              }
            }
          }

        }
      }
    }
    /// <summary>
    /// Adds the <see cref="INavigableSymbol"/> instances in the specified <see cref="IAstNode"/>.
    /// </summary>
    /// <param name="symbols">The <see cref="IList{INavigableSymbol}"/> to which to add the navigable symbols.</param>
    /// <param name="snapshot">The <see cref="ITextSnapshot"/> representing a snapshot of the text buffer.</param>
    /// <param name="astNode">The <see cref="IAstNode"/> from which to collect navigable symbols.</param>
    /// <param name="elementHierarchy">A <see cref="List{Element}"/> providing a hierarchy of elements to constrain symbols collected to; or <see langword="null"/> to collect all symbols.</param>
    /// <param name="elementHierarchyLevel">The current index within the <paramref name="elementHierarchy"/>.</param>
    /// <param name="elementHierarchyLength">The number of <see cref="Element"/> instances in the <paramref name="elementHierarchy"/>.</param>
    private void AddNavigableSymbols(IList<INavigableSymbol> symbols, ITextSnapshot snapshot, IAstNode astNode, List<Element> elementHierarchy, int elementHierarchyLevel, int elementHierarchyLength) {
      // Only the compilation unit and element nodes have children walked here; other node kinds
      // add nothing.
      if (astNode != null) {
        IEnumerable<IAstNode> nodes = null;
        switch (astNode.Id) {
          case XmlAstNodeId.CompilationUnit:
            CompilationUnit compilationUnit = astNode as CompilationUnit;
            if ((compilationUnit != null) && compilationUnit.HasNodes)
              nodes = compilationUnit.Nodes;
            break;

          case XmlAstNodeId.Element:
            Element element = astNode as Element;
            if (element != null) {
              if ((element.Content != null) && element.Content.HasNodes) {
                nodes = element.Content.Nodes;
              }
            }
            break;
        }

        if (nodes != null) {
          foreach (IAstNode childAstNode in nodes) {
            if (childAstNode != null) {
              if (childAstNode.Id == XmlAstNodeId.Element) {
                Element childElement = childAstNode as Element;
                if (childElement != null) {
                  // Add the base element
                  INavigableSymbol symbol = CreateElementSymbol(childElement, snapshot, elementHierarchyLevel);
                  if (symbol != null)
                    symbols.Add(symbol);

                  // Add a child if it has one
                  if (elementHierarchyLevel < elementHierarchyLength) {
                    // A null hierarchy expands every child; otherwise only the child on the path
                    // to the offset is expanded, leaving its siblings collapsed. Elements are
                    // compared by reference.
                    if ((elementHierarchy == null) || (elementHierarchy[elementHierarchyLevel] == childElement))
                      AddNavigableSymbols(symbols, snapshot, childElement, elementHierarchy, elementHierarchyLevel + 1, elementHierarchyLength);
                  }
                }
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Adds the <see cref="INavigableSymbol"/> instances in the specified <see cref="IAstNode"/> based on the
    /// specified <see cref="TextSnapshotOffset"/>.
    /// </summary>
    /// <param name="symbols">The <see cref="IList{INavigableSymbol}"/> to which to add the navigable symbols.</param>
    /// <param name="snapshot">The <see cref="ITextSnapshot"/> representing the snapshot of the text buffer in which the <paramref name="snapshotOffset"/> occurs.</param>
    /// <param name="snapshotOffset">The <see cref="TextSnapshotOffset"/> defining an offset from which to collect symbols from the <paramref name="astNode"/>.</param>
    /// <param name="astNode">The <see cref="IAstNode"/> from which to collect navigable symbols.</param>
    private void AddNavigableSymbols(IList<INavigableSymbol> symbols, ITextSnapshot snapshot, TextSnapshotOffset snapshotOffset, IAstNode astNode) {
      if (astNode != null) {
        // Parse data may have no snapshot yet, in which case the request's own snapshot is used.
        if (snapshot == null)
          snapshot = snapshotOffset.Snapshot;

        // Translate the snapshot offset
        if (snapshotOffset.Snapshot.Document == snapshot.Document)
          snapshotOffset = snapshotOffset.TranslateTo(snapshot);

        // Get the node at the offset
        astNode = astNode.FindDescendantNode(snapshotOffset) ?? astNode;

        // Collect the parent element hierarchy
        List<Element> elementHierarchy = null;
        while (astNode != null) {
          switch (astNode.Id) {
            case XmlAstNodeId.CompilationUnit:
              // Reaching the compilation unit without any enclosing element means the offset is
              // outside every element, so only top-level elements are listed.
              if (elementHierarchy == null) {
                AddNavigableSymbols(symbols, snapshot, astNode, null, 0, 1);
                return;
              }
              break;

            case XmlAstNodeId.Element:
              Element elementNode = astNode as Element;
              if (elementNode != null) {
                if (elementHierarchy == null)
                  elementHierarchy = new List<Element>();

                // Inserting at the front while walking up leaves the list ordered root first, so
                // index n is the element at nesting level n.
                elementHierarchy.Insert(0, elementNode);
              }
              break;
          }

          // Now go to the parent node
          astNode = astNode.Parent;
        }

        // Add symbols based on the hierarchy
        if (elementHierarchy != null) {
          // The root is added at level 0 and the walk starts at level 1 with its content, matching
          // each child against elementHierarchy[1], then [2], and so on.
          Element rootElement = elementHierarchy[0];
          INavigableSymbol symbol = CreateElementSymbol(rootElement, snapshot, 0);
          if (symbol != null)
            symbols.Add(symbol);
          AddNavigableSymbols(symbols, snapshot, rootElement, elementHierarchy, 1, elementHierarchy.Count);
        }

      }
    }

    /// <summary>
    /// Creates a symbol for an attribute represented by an <see cref="ElementAttribute"/>.
    /// </summary>
    /// <param name="astNode">The <see cref="ElementAttribute"/> for which to create a symbol.</param>
    /// <param name="snapshot">The <see cref="ITextSnapshot"/> representing the snapshot in which the element occurs.</param>
    /// <param name="hierarchyLevel">The level of hierarchy in which the element symbol exists.</param>
    /// <returns>A new <see cref="INavigableSymbol"/> based on the source element.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ast")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.HtmlContentProvider.Escape(System.String)")]
    protected virtual INavigableSymbol CreateAttributeSymbol(ElementAttribute astNode, ITextSnapshot snapshot, int hierarchyLevel) {
      if (astNode == null)
        throw new ArgumentNullException(nameof(astNode));
      string name = (astNode.Name ?? String.Empty).Trim();
      NavigableSymbol symbol = new NavigableSymbol();
      // Negative levels are clamped to 0.
      symbol.HierarchyLevel = Math.Max(0, hierarchyLevel);
      if (astNode.StartOffset.HasValue) {
        // An attribute navigates to its own start, unlike an element which skips the opening
        // bracket.
        symbol.NavigationSnapshotOffset = new TextSnapshotOffset(snapshot, astNode.StartOffset.Value);
        if (astNode.EndOffset.HasValue) {
          symbol.SnapshotRange = new TextSnapshotRange(snapshot, astNode.StartOffset.Value, astNode.EndOffset.Value);
        }
      }
      // The name is escaped because the content provider renders HTML markup.
      symbol.ContentProvider = new HtmlContentProvider("Attribute: " + HtmlContentProvider.Escape(name));

      return symbol;
    }

    /// <summary>
    /// Creates a symbol for an element represented by an <see cref="Element"/>.
    /// </summary>
    /// <param name="astNode">The <see cref="Element"/> for which to create a symbol.</param>
    /// <param name="snapshot">The <see cref="ITextSnapshot"/> representing the snapshot in which the element occurs.</param>
    /// <param name="hierarchyLevel">The level of hierarchy in which the element symbol exists.</param>
    /// <returns>A new <see cref="INavigableSymbol"/> based on the source element.</returns>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ast")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.HtmlContentProvider.Escape(System.String)")]
    protected virtual INavigableSymbol CreateElementSymbol(Element astNode, ITextSnapshot snapshot, int hierarchyLevel) {
      if (astNode == null)
        throw new ArgumentNullException(nameof(astNode));

      string name = (astNode.Name ?? String.Empty).Trim();
      NavigableSymbol symbol = new NavigableSymbol();
      symbol.HierarchyLevel = Math.Max(0, hierarchyLevel);
      if (astNode.StartOffset.HasValue) {
        // The added 1 skips the opening angle bracket; an element at offset 10 navigates to offset
        // 11.
        symbol.NavigationSnapshotOffset = new TextSnapshotOffset(snapshot, astNode.StartOffset.Value + 1);
        if (astNode.EndOffset.HasValue) {
          symbol.SnapshotRange = new TextSnapshotRange(snapshot, astNode.StartOffset.Value, astNode.EndOffset.Value);
        }
      }
      // The name is escaped before being placed into HTML content.
      symbol.ContentProvider = new HtmlContentProvider("Element: <b>" + HtmlContentProvider.Escape(name) + "</b>");

      return symbol;
    }
  }
}
