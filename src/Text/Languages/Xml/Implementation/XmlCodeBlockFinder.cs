/*
 * Narrows code block selection for XML element nodes: if the search range lies inside an element's
 * tag name, or inside the span of its attributes, without already matching it exactly, that
 * smaller range is returned. Every other case defers to the base finder.
 */
namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using QuaneniaSoftware.Text.Analysis.Implementation;
	using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
	using QuaneniaSoftware.Text.Parsing;

	/// <summary>
	/// Implements an XML code block finder.
	/// </summary>
	public class XmlCodeBlockFinder : LLParseDataCodeBlockFinder {

		/// <summary>
		/// The node id the XML parser gives element nodes.
		/// </summary>
		private const int ElementNodeId = XmlAstNodeId.Element;

		/// <inheritdoc />
		protected override TextSnapshotRange GetSnapshotRange(TextSnapshotRange searchSnapshotRange, IAstNode astNode, TextSnapshotRange astNodeSnapshotRange) {
			if ((astNode != null) && (astNode.Id == ElementNodeId)) {
				Element element = astNode as Element;
				if (element != null) {
					if ((!searchSnapshotRange.IsDeleted) && (!astNodeSnapshotRange.IsDeleted)) {
						if (searchSnapshotRange.Snapshot.Document == astNodeSnapshotRange.Snapshot.Document) {
							// Both ranges are in the same document, so translating the search
							// range into the node's snapshot lets their offsets be compared
							// against one version of the text.
							TextSnapshotRange searchRange = searchSnapshotRange.TranslateTo(astNodeSnapshotRange.Snapshot, TextRangeTrackingModes.Default);
							// The range skips the one character at the node start and spans the
							// name, so a node at offset 10 named "item" gives 11 to 15; a null
							// name gives an empty range.
							TextRange tagRange = TextRange.FromSpan(astNodeSnapshotRange.StartOffset + 1, element.Name != null ? element.Name.Length : 0);
							if (tagRange.Contains(searchRange.TextRange)) {
								// An exact match falls through to the attribute check and then the
								// base finder, so a larger block is chosen.
								if (searchRange.TextRange != tagRange)
									return new TextSnapshotRange(astNodeSnapshotRange.Snapshot, tagRange);
							}

							// The attribute span runs from the first attribute's start to the last
							// one's end, and is skipped if either offset is missing.
							if (element.HasAttributes) {
								ElementAttribute firstAttribute = element.Attributes[0];
								ElementAttribute lastAttribute = element.Attributes[element.Attributes.Count - 1];
								if ((firstAttribute != null) && (firstAttribute.StartOffset != null)) {
									if ((lastAttribute != null) && (lastAttribute.EndOffset != null)) {
										TextRange textRange = new TextRange(firstAttribute.StartOffset.Value, lastAttribute.EndOffset.Value).NormalizedTextRange;
										if (textRange.Contains(searchRange.TextRange)) {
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
