namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
	using QuaneniaSoftware.Text.Lexing;
	using QuaneniaSoftware.Text.Parsing;

	/// <summary>
	/// Creates the <see cref="IXmlContext"/> at an offset from its token and the document's parse data.
	/// </summary>
	public class XmlContextFactory {

		/// <summary>
		/// Creates the context at an offset.
		/// </summary>
		/// <param name="snapshotOffset">The <see cref="TextSnapshotOffset"/>.</param>
		/// <returns>The <see cref="IXmlContext"/> at the offset.</returns>
		public IXmlContext CreateContext(TextSnapshotOffset snapshotOffset) {
			ITextSnapshot snapshot = snapshotOffset.Snapshot;
			int offset = snapshotOffset.Offset;
			IToken token = snapshot.GetReader(offset).Token;
			XmlContext context = new XmlContext();
			context.InitializationSnapshotRange = new TextSnapshotRange(snapshot, token.TextRange);
			if ((token.Id == 12009) || (token.Id == 12015))
				context.Type = XmlContextType.TagName;
			else if (token.Id == 12010)
				context.Type = XmlContextType.AttributeName;

			ICodeDocument document = snapshot.Document as ICodeDocument;
			IXmlParseData parseData = (document != null) ? document.ParseData as IXmlParseData : null;
			if (parseData == null)
				return context;

			List<Element> hierarchy = new List<Element>();
			Element target = FindElement(parseData.Ast, offset, hierarchy);
			foreach (Element element in hierarchy)
				context.ElementHierarchy.Add(new XmlElementContext(parseData.Snapshot, element));
			if (target != null) {
				context.TargetElement = new XmlElementContext(parseData.Snapshot, target);
				if (token.Id == 12010) {
					foreach (ElementAttribute attribute in target.Attributes) {
						if (attribute.StartOffset == token.StartOffset)
							context.TargetAttribute = new XmlAttributeContext(attribute);
					}
				}
			}
			return context;
		}

		/// <summary>
		/// Returns the element whose start or end tag holds the offset, adding to the hierarchy the elements
		/// whose content holds it.
		/// </summary>
		private static Element FindElement(IAstNode parent, int offset, List<Element> hierarchy) {
			foreach (IAstNode node in parent.Children) {
				Element element = (Element)node;
				int startTagEndOffset = (element.Content != null) ? element.Content.StartOffset.Value : element.EndOffset.Value;
				if (IsInTag(offset, element.StartOffset.Value, startTagEndOffset))
					return element;
				if ((element.EndTag != null) && IsInTag(offset, element.EndTag.StartOffset.Value, element.EndTag.EndOffset.Value))
					return element;
				if ((element.Content != null) && (element.Content.StartOffset.Value <= offset) && (offset <= element.Content.EndOffset.Value)) {
					hierarchy.Add(element);
					return FindElement(element.Content, offset, hierarchy);
				}
			}
			return null;
		}

		private static bool IsInTag(int offset, int startOffset, int endOffset) {
			return (startOffset < offset) && (offset < endOffset);
		}
	}
}
