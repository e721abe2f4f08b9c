namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.Text.Lexing;

	/// <summary>
	/// Serves the tokens of an <see cref="XmlLexer"/> to the XML parser.
	/// </summary>
	public class XmlTokenReader : ITokenReader {

		private ITextBufferReader reader;
		private IList<IToken> tokens;
		private int index;

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlTokenReader"/> class.
		/// </summary>
		/// <param name="reader">The <see cref="ITextBufferReader"/> whose text is lexed.</param>
		/// <param name="lexer">The <see cref="XmlLexer"/> that makes the tokens.</param>
		public XmlTokenReader(ITextBufferReader reader, XmlLexer lexer) {
			this.reader = reader;
			this.tokens = lexer.GetTokens(reader);
		}

		/// <inheritdoc />
		public IToken Peek() {
			return this.tokens[this.index];
		}

		/// <inheritdoc />
		public IToken Read() {
			IToken token = this.tokens[this.index];
			if (this.index < this.tokens.Count - 1)
				this.index++;
			return token;
		}

		/// <inheritdoc />
		public string GetText(IToken token) {
			return this.reader.GetSubstring(token.StartOffset, token.Length);
		}
	}
}
