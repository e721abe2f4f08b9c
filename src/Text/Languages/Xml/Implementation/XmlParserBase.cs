/*
 * Builds the XML AST from the token stream in one forward pass and copes with malformed markup
 * instead of failing. Parse reads tokens until the end token 12000, sends each start-tag opener
 * 12007 to ParseStartTag and each end-tag opener 12016 to ParseEndTag, and skips all other tokens.
 * These methods share the openElements stack of elements whose content is still open. A new
 * element goes into the content of the innermost open element, or into the compilation unit when
 * none is open. The result is wrapped with the parsed snapshot in an XmlParseData.
 */
namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
	using QuaneniaSoftware.Text.Lexing;
	using QuaneniaSoftware.Text.Parsing;
	using QuaneniaSoftware.Text.Parsing.Implementation;
	using QuaneniaSoftware.Text.Parsing.LLParser;
	using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

	/// <summary>
	/// Provides the base of the XML parser: it builds the AST from the tokens.
	/// </summary>
	public abstract class XmlParserBase : LLParserBase {

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlParserBase"/> class.
		/// </summary>
		/// <param name="grammar">The <see cref="Grammar"/> used by the parser.</param>
		protected XmlParserBase(Grammar grammar) : base(grammar) {}

		/// <summary>
		/// Parses the text of a request into an <see cref="XmlParseData"/>.
		/// </summary>
		/// <param name="request">The <see cref="IParseRequest"/>.</param>
		/// <returns>The <see cref="XmlParseData"/> of the request's snapshot.</returns>
		public override IParseData Parse(IParseRequest request) {
			ITokenReader reader = CreateTokenReader(request.TextBufferReader);
			int length = request.Snapshot.Length;
			CompilationUnit compilationUnit = new CompilationUnit() { StartOffset = 0, EndOffset = length };
			List<Element> openElements = new List<Element>();
			IToken token;
			while ((token = reader.Read()).Id != 12000) {
				if (token.Id == 12007)
					ParseStartTag(reader, token, compilationUnit, openElements);
				else if (token.Id == 12016)
					ParseEndTag(reader, token, openElements);
			}
			// Elements still open at the end, and their content, end at the document length; for
			// "<a><b>" both a and b end at 6.
			CloseElements(openElements, 0, length);
			return new XmlParseData(compilationUnit, request.Snapshot);
		}

		private static void ParseStartTag(ITokenReader reader, IToken openToken, CompilationUnit compilationUnit, List<Element> openElements) {
			Element element = new Element() { Name = string.Empty, StartOffset = openToken.StartOffset };
			// The innermost open element is the last one on the stack, so a child is added to its
			// Content.
			AstNodeBase container = (openElements.Count > 0) ? openElements[openElements.Count - 1].Content : compilationUnit;
			container.AddChild(element);

			ElementAttribute attribute = null;
			bool afterEquals = false;
			// Each token is peeked and read only once it belongs to the tag, so a token that cuts
			// the tag short is left for Parse's loop.
			while (true) {
				IToken token = reader.Peek();
				switch (token.Id) {
					case 12006:
					case 12018:
						break;
					case 12009:
						element.Name = reader.GetText(token);
						break;
					case 12010:
						// Until a value is bound, the attribute ends where its name ends.
						attribute = new ElementAttribute() { Name = reader.GetText(token), StartOffset = token.StartOffset, EndOffset = token.EndOffset };
						element.Attributes.Add(attribute);
						element.AddChild(attribute);
						afterEquals = false;
						break;
					case 12012:
						// An '=' only counts when it follows an attribute name.
						afterEquals = (attribute != null);
						break;
					case 12014:
						// A value is bound only after "name =". A quoted value without '=' is
						// dropped, and the attribute is reset either way so a later value can't
						// attach to it.
						if (afterEquals) {
							attribute.Value = Unquote(reader.GetText(token));
							attribute.EndOffset = token.EndOffset;
						}
						attribute = null;
						afterEquals = false;
						break;
					case 12008:
						reader.Read();
						// For "/>" the element gets no Content and ends after it; for ">" its
						// content starts right after the '>'.
						if (reader.GetText(token) == "/>")
							element.EndOffset = token.EndOffset;
						else
							OpenElement(element, token.EndOffset, openElements);
						return;
					default:
						// A tag cut short, as in "<a <b>", is treated as open, with content
						// starting at the token that cut it.
						OpenElement(element, token.StartOffset, openElements);
						return;
				}
				reader.Read();
			}
		}

		private static void OpenElement(Element element, int contentStartOffset, List<Element> openElements) {
			element.Content = new ElementContent() { StartOffset = contentStartOffset };
			element.AddChild(element.Content);
			openElements.Add(element);
		}

		private static void ParseEndTag(ITokenReader reader, IToken openToken, List<Element> openElements) {
			EndTag endTag = new EndTag() { Name = string.Empty, StartOffset = openToken.StartOffset, EndOffset = openToken.EndOffset };
			// Whitespace, stray characters and the name are consumed, and the tag's end grows with
			// each token. The loop stops after '>' or before any other token.
			while (true) {
				IToken token = reader.Peek();
				if (token.Id == 12015)
					endTag.Name = reader.GetText(token);
				else if ((token.Id != 12006) && (token.Id != 12017) && (token.Id != 12018))
					break;
				reader.Read();
				endTag.EndOffset = token.EndOffset;
				if (token.Id == 12017)
					break;
			}

			// Matches the innermost open element with the same name. An end tag that matches none
			// is ignored and attached nowhere.
			int index = openElements.FindLastIndex(e => e.Name == endTag.Name);
			if (index < 0)
				return;
			Element element = openElements[index];
			// In "<a><b></a>", b is still open inside a, so it is closed at the start of "</a>"
			// before a itself is closed.
			CloseElements(openElements, index + 1, endTag.StartOffset.Value);
			openElements.RemoveAt(index);
			element.Content.EndOffset = endTag.StartOffset;
			element.EndTag = endTag;
			element.AddChild(endTag);
			element.EndOffset = endTag.EndOffset;
		}

		private static void CloseElements(List<Element> openElements, int index, int offset) {
			for (int i = index; i < openElements.Count; i++) {
				openElements[i].Content.EndOffset = offset;
				openElements[i].EndOffset = offset;
			}
			openElements.RemoveRange(index, openElements.Count - index);
		}

		private static string Unquote(string text) {
			// Strips the opening quote, and the closing one only if it matches: "\"x\"" and "\"x"
			// both give x, and a lone quote gives an empty string.
			int end = ((text.Length > 1) && (text[text.Length - 1] == text[0])) ? text.Length - 1 : text.Length;
			return text.Substring(1, end - 1);
		}
	}
}
