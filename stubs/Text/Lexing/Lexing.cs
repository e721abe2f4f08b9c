// Stand-in for the editor host: the lexing contract between the host and a language's lexer.
namespace QuaneniaSoftware.Text.Lexing {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text;

	/// <summary>A token of a snapshot.</summary>
	public interface IToken {
		int Id { get; }
		int LexicalStateId { get; }
		int StartOffset { get; }
		int EndOffset { get; }
		int Length { get; }
		TextRange TextRange { get; }
		TextPosition StartPosition { get; }
		IClassificationType ClassificationType { get; }
	}

	/// <summary>A language service that splits text into tokens; the host asks it for every snapshot's tokens.</summary>
	public interface ILexer {
		/// <summary>Returns every token of the text, in order, the zero-length end token last.</summary>
		IList<IToken> GetTokens(ITextBufferReader reader);
	}

	/// <summary>Serves tokens to a parser.</summary>
	public interface ITokenReader {
		/// <summary>The next token, not consumed; the end token once all others are read.</summary>
		IToken Peek();
		/// <summary>Returns the next token and consumes it; the end token stays.</summary>
		IToken Read();
		/// <summary>The text of a token.</summary>
		string GetText(IToken token);
	}
}

namespace QuaneniaSoftware.Text.Lexing.Implementation {
	using QuaneniaSoftware.Text;

	/// <summary>A plain token.</summary>
	public class Token : IToken {
		public Token(int id, int lexicalStateId, int startOffset, int endOffset, TextPosition startPosition, IClassificationType classificationType) {
			Id = id;
			LexicalStateId = lexicalStateId;
			StartOffset = startOffset;
			EndOffset = endOffset;
			StartPosition = startPosition;
			ClassificationType = classificationType;
		}
		public int Id { get; }
		public int LexicalStateId { get; }
		public int StartOffset { get; }
		public int EndOffset { get; }
		public int Length { get { return EndOffset - StartOffset; } }
		public TextRange TextRange { get { return new TextRange(StartOffset, EndOffset); } }
		public TextPosition StartPosition { get; }
		public IClassificationType ClassificationType { get; }
	}
}
