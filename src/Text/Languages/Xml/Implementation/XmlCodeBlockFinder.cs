namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using QuaneniaSoftware.Text.Analysis.Implementation;
	using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
	using QuaneniaSoftware.Text.Parsing;

	/// <summary>
	/// Implements an XML code block finder.
	/// </summary>
	public class XmlCodeBlockFinder : LLParseDataCodeBlockFinder {

		/// <summary>
		/// Must match the node id the XML parser gives element nodes; a mismatch makes every
		/// element fall through to the base behaviour.
		/// </summary>
		private const int ElementNodeId = 15004;

		/// <inheritdoc />
		protected override TextSnapshotRange GetSnapshotRange(TextSnapshotRange searchSnapshotRange, IAstNode astNode, TextSnapshotRange astNodeSnapshotRange) {
			// The id test comes before the cast, so nodes of other kinds skip the element
			// handling.
			if ((astNode != null) && (astNode.Id == ElementNodeId)) {
				Element element = astNode as Element;
				if (element != null) {
					if ((!searchSnapshotRange.IsDeleted) && (!astNodeSnapshotRange.IsDeleted)) {
						// Ranges from different documents cannot be translated into each other, so
						// only same-document ranges are compared.
						if (searchSnapshotRange.Snapshot.Document == astNodeSnapshotRange.Snapshot.Document) {
							TextSnapshotRange searchRange = searchSnapshotRange.TranslateTo(astNodeSnapshotRange.Snapshot, TextRangeTrackingModes.Default);
							// Starts one past the node start to skip the '<'; e.g. an element at
							// offset 10 named "item" gives the tag range 11 to 15. A null name
							// yields an empty range.
							TextRange tagRange = TextRange.FromSpan(astNodeSnapshotRange.StartOffset + 1, element.Name != null ? element.Name.Length : 0);
							if (tagRange.Contains(searchRange.TextRange)) {
								// When the search range already equals the tag name, it is
								// expanded further rather than returned unchanged.
								if (searchRange.TextRange != tagRange)
									return new TextSnapshotRange(astNodeSnapshotRange.Snapshot, tagRange);
							}

							if (element.HasAttributes) {
								ElementAttribute elementAttribute1 = element.Attributes[0];
								// The span runs from the first attribute's start to the last
								// attribute's end; either offset missing skips this step.
								ElementAttribute elementAttribute2 = element.Attributes[element.Attributes.Count - 1];
								if ((elementAttribute1 != null) && (elementAttribute1.StartOffset != null)) {
									if ((elementAttribute2 != null) && (elementAttribute2.EndOffset != null)) {
										// Normalizing keeps the range valid if the last attribute
										// ends before the first one starts.
										TextRange textRange = new TextRange(elementAttribute1.StartOffset.Value, elementAttribute2.EndOffset.Value).NormalizedTextRange;
										if (textRange.Contains(searchRange.TextRange)) {
											// An already selected attribute span falls through to
											// the base, which can return a larger block.
											if (searchRange.TextRange != textRange)
												return new TextSnapshotRange(astNodeSnapshotRange.Snapshot, textRange);
										}
									}
								}
							}
						}
					}
				}
			}
			
			// Return base implementation
			return base.GetSnapshotRange(searchSnapshotRange, astNode, astNodeSnapshotRange);
		}
	}
}
