// Stand-in for the editor host: the text contract (documents, snapshots, readers, languages).
namespace QuaneniaSoftware.Text {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text.Lexing;
	using QuaneniaSoftware.Text.Parsing;

	/// <summary>A classification that tokens are tagged with.</summary>
	public interface IClassificationType {
		string Key { get; }
		string Description { get; }
	}

	/// <summary>A language: a key and a registry of services keyed by type.</summary>
	public interface ISyntaxLanguage {
		string Key { get; }
		T GetService<T>() where T : class;
		/// <summary>Every distinct registered service that is a <typeparamref name="T"/>, in registration order.</summary>
		IEnumerable<T> GetServices<T>() where T : class;
		void RegisterService<T>(T value) where T : class;
		void UnregisterService<T>() where T : class;
	}

	/// <summary>The kinds of text change.</summary>
	public enum TextChangeTypes { Custom, Typing, Enter, AutoComplete }

	/// <summary>How a range follows changes at its ends.</summary>
	public enum TextRangeTrackingModes { Default }

	/// <summary>Options of a text change.</summary>
	public interface ITextChangeOptions {
		bool CheckReadOnly { get; }
		bool RetainSelection { get; }
	}

	/// <summary>One insertion or deletion of a change.</summary>
	public interface ITextChangeOperation {
		int StartOffset { get; }
		/// <summary>The position of <see cref="StartOffset"/> in the snapshot before the change.</summary>
		TextPosition StartPosition { get; }
		int DeletionLength { get; }
		string InsertedText { get; }
	}

	/// <summary>A change of a document.</summary>
	public interface ITextChange {
		TextChangeTypes Type { get; }
		/// <summary>The view that made the change, or null when code made it.</summary>
		object Source { get; }
		bool IsUndo { get; }
		bool IsRedo { get; }
		IList<ITextChangeOperation> Operations { get; }
	}

	/// <summary>A document of text.</summary>
	public interface ITextDocument {
		ITextSnapshot CurrentSnapshot { get; }
		bool InsertText(TextChangeTypes type, int offset, string text);
		bool InsertText(TextChangeTypes type, int offset, string text, ITextChangeOptions options);
	}

	/// <summary>A document with a language, tokens and parse data.</summary>
	public interface ICodeDocument : ITextDocument {
		ISyntaxLanguage Language { get; set; }
		IParseData ParseData { get; }
		int TabSize { get; }
	}

	/// <summary>A line of a snapshot.</summary>
	public interface ITextSnapshotLine {
		int Index { get; }
		int StartOffset { get; }
		/// <summary>The offset of the line's end, before its line break.</summary>
		int EndOffset { get; }
		/// <summary>The width of the line's leading whitespace, a tab counted to the next tab stop of the document's TabSize.</summary>
		int IndentAmount { get; }
	}

	/// <summary>An immutable state of a document's text, with lines and tokens.</summary>
	public interface ITextSnapshot {
		ITextDocument Document { get; }
		string Text { get; }
		int Length { get; }
		IList<ITextSnapshotLine> Lines { get; }
		/// <summary>Every token, made by the language's <see cref="ILexer"/>, the zero-length end token last.</summary>
		IList<IToken> Tokens { get; }
		string GetSubstring(TextRange range);
		TextPosition OffsetToPosition(int offset);
		ITextSnapshotReader GetReader(int offset);
		ITextBufferReader GetTextBufferReader();
	}

	/// <summary>Reads the tokens and characters of a snapshot around an offset.</summary>
	public interface ITextSnapshotReader {
		ITextSnapshot Snapshot { get; }
		int Offset { get; set; }
		/// <summary>The token holding <see cref="Offset"/> (start &lt;= offset &lt; end; the end token at the end).</summary>
		IToken Token { get; }
		string TokenText { get; }
		ITextSnapshotLine SnapshotLine { get; }
		bool IsAtSnapshotStart { get; }
		bool IsAtSnapshotEnd { get; }
		bool IsAtTokenStart { get; }
		void GoToCurrentTokenStart();
		/// <summary>Moves to the start of the token before the current one; false where there is none.</summary>
		bool GoToPreviousToken();
		/// <summary>Moves to the start of the token after the current one; false where there is none.</summary>
		bool GoToNextToken();
		/// <summary>Goes forward token by token until one with one of the ids; false (and at the end) where there is none.</summary>
		bool GoToNextTokenWithId(params int[] ids);
		/// <summary>Returns the token holding the offset and moves to its end.</summary>
		IToken ReadToken();
		/// <summary>Returns the token holding offset - 1 and moves to its start.</summary>
		IToken ReadTokenReverse();
		IToken PeekToken();
		IToken PeekTokenReverse();
		/// <summary>The character at the offset, '\0' at the end.</summary>
		char PeekCharacter();
		/// <summary>The character before the offset, '\0' at the start.</summary>
		char PeekCharacterReverse();
		/// <summary>Returns the character before the offset and moves back over it.</summary>
		char ReadCharacterReverse();
	}

	/// <summary>An offset in a snapshot.</summary>
	public struct TextSnapshotOffset {
		public TextSnapshotOffset(ITextSnapshot snapshot, int offset) { Snapshot = snapshot; Offset = offset; }
		public ITextSnapshot Snapshot { get; }
		public int Offset { get; }
		/// <summary>True when there is no snapshot.</summary>
		public bool IsDeleted { get { return Snapshot == null; } }
		public TextPosition Position { get { return Snapshot.OffsetToPosition(Offset); } }
		/// <summary>The same offset carried through the changes between the two snapshots.</summary>
		public TextSnapshotOffset TranslateTo(ITextSnapshot snapshot) {
			return new TextSnapshotOffset(snapshot, TextSnapshot.TranslateOffset(Snapshot, Offset, snapshot));
		}
	}

	/// <summary>A range in a snapshot.</summary>
	public struct TextSnapshotRange {
		public TextSnapshotRange(ITextSnapshot snapshot, TextRange textRange) { Snapshot = snapshot; TextRange = textRange; }
		public TextSnapshotRange(ITextSnapshot snapshot, int startOffset, int endOffset) : this(snapshot, new TextRange(startOffset, endOffset)) { }
		public ITextSnapshot Snapshot { get; }
		public TextRange TextRange { get; }
		public int StartOffset { get { return TextRange.StartOffset; } }
		public int EndOffset { get { return TextRange.EndOffset; } }
		public int AbsoluteLength { get { return TextRange.AbsoluteLength; } }
		public bool IsDeleted { get { return Snapshot == null; } }
		public string Text { get { return Snapshot.GetSubstring(TextRange.NormalizedTextRange); } }
		/// <summary>The same range carried through the changes between the two snapshots.</summary>
		public TextSnapshotRange TranslateTo(ITextSnapshot snapshot, TextRangeTrackingModes trackingMode) {
			return new TextSnapshotRange(snapshot, TextSnapshot.TranslateOffset(Snapshot, StartOffset, snapshot), TextSnapshot.TranslateOffset(Snapshot, EndOffset, snapshot));
		}
	}
}
