// Stand-in for the editor host: the token and character readers of a snapshot.
namespace QuaneniaSoftware.Text {
	using System;
	using QuaneniaSoftware.Text.Lexing;

	/// <summary>Reads the tokens and characters of a snapshot around an offset.</summary>
	internal sealed class TextSnapshotReader : ITextSnapshotReader {
		private readonly TextSnapshot snapshot;
		private int offset;

		internal TextSnapshotReader(TextSnapshot snapshot, int offset) {
			this.snapshot = snapshot;
			Offset = offset;
		}

		public ITextSnapshot Snapshot { get { return snapshot; } }

		public int Offset {
			get { return offset; }
			set { offset = Math.Max(0, Math.Min(value, snapshot.Length)); }
		}

		public IToken Token { get { return TokenAt(snapshot.GetTokenIndex(offset)); } }
		public string TokenText { get { return (Token != null) ? snapshot.GetSubstring(Token.TextRange) : null; } }
		public ITextSnapshotLine SnapshotLine { get { return snapshot.Lines[snapshot.GetLineIndex(offset)]; } }
		public bool IsAtSnapshotStart { get { return offset == 0; } }
		public bool IsAtSnapshotEnd { get { return offset == snapshot.Length; } }
		public bool IsAtTokenStart { get { return (Token != null) && (Token.StartOffset == offset); } }

		public void GoToCurrentTokenStart() {
			if (Token != null)
				offset = Token.StartOffset;
		}

		public bool GoToPreviousToken() {
			int index = snapshot.GetTokenIndex(offset);
			if (index <= 0)
				return false;
			offset = snapshot.Tokens[index - 1].StartOffset;
			return true;
		}

		public bool GoToNextToken() {
			int index = snapshot.GetTokenIndex(offset);
			if ((index < 0) || (index >= snapshot.Tokens.Count - 1))
				return false;
			offset = snapshot.Tokens[index + 1].StartOffset;
			return true;
		}

		public bool GoToNextTokenWithId(params int[] ids) {
			while (GoToNextToken()) {
				if (Array.IndexOf(ids, Token.Id) >= 0)
					return true;
			}
			offset = snapshot.Length;
			return false;
		}

		public IToken ReadToken() {
			IToken token = Token;
			if (token != null)
				offset = token.EndOffset;
			return token;
		}

		public IToken ReadTokenReverse() {
			IToken token = PeekTokenReverse();
			if (token != null)
				offset = token.StartOffset;
			return token;
		}

		public IToken PeekToken() {
			return Token;
		}

		public IToken PeekTokenReverse() {
			return (offset > 0) ? TokenAt(snapshot.GetTokenIndex(offset - 1)) : null;
		}

		public char PeekCharacter() {
			return (offset < snapshot.Length) ? snapshot.Text[offset] : '\0';
		}

		public char PeekCharacterReverse() {
			return (offset > 0) ? snapshot.Text[offset - 1] : '\0';
		}

		public char ReadCharacterReverse() {
			char ch = PeekCharacterReverse();
			if (offset > 0)
				offset--;
			return ch;
		}

		private IToken TokenAt(int index) {
			return (index >= 0) ? snapshot.Tokens[index] : null;
		}
	}

	/// <summary>Reads the characters of a snapshot forward.</summary>
	internal sealed class TextBufferReader : ITextBufferReader {
		private readonly TextSnapshot snapshot;

		internal TextBufferReader(TextSnapshot snapshot) {
			this.snapshot = snapshot;
		}

		/// <summary>
		/// This stub reader offers only an offset and substrings, so a lexer here cannot read
		/// characters through it, unlike the host's buffer reader, which reads and peeks characters
		/// itself.
		/// </summary>
		public int Offset { get; set; }
		public int Length { get { return snapshot.Length; } }
		public TextPosition Position { get { return snapshot.OffsetToPosition(Offset); } }

		public string GetSubstring(int offset, int length) {
			return snapshot.Text.Substring(offset, length);
		}
	}
}
