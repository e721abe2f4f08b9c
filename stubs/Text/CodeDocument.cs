// Stand-in for the editor host: a document whose every change makes a new immutable snapshot.
namespace QuaneniaSoftware.Text {
	using System;
	using System.Collections.Generic;
	using QuaneniaSoftware.Text.Lexing;
	using QuaneniaSoftware.Text.Lexing.Implementation;
	using QuaneniaSoftware.Text.Parsing;
	using QuaneniaSoftware.Text.Parsing.Implementation;

	/// <summary>A document that is parsed by its language at once after each change.</summary>
	public class CodeDocument : ICodeDocument {
		private ISyntaxLanguage language;
		private TextSnapshot currentSnapshot;

		public CodeDocument() {
			currentSnapshot = new TextSnapshot(this, string.Empty, 0);
		}

		public ITextSnapshot CurrentSnapshot { get { return currentSnapshot; } }
		public IParseData ParseData { get; private set; }
		public int TabSize { get; set; } = 4;

		/// <summary>The language; setting it lexes and parses the text anew.</summary>
		public ISyntaxLanguage Language {
			get { return language; }
			set {
				language = value;
				currentSnapshot.ResetTokens();
				Parse();
				LanguageChanged?.Invoke();
			}
		}

		/// <summary>True when changes that check read-only are refused.</summary>
		protected virtual bool IsReadOnlyCore { get { return false; } }

		internal event Action LanguageChanged;
		internal event Action<DocumentTextChange> TextChanging;
		internal event Action<DocumentTextChange> TextChanged;

		public bool InsertText(TextChangeTypes type, int offset, string text) {
			return InsertText(type, offset, text, null);
		}

		public bool InsertText(TextChangeTypes type, int offset, string text, ITextChangeOptions options) {
			return ApplyChange(type, offset, 0, text, options, null, null, null);
		}

		/// <summary>Replaces all the text as one change; an editor's caret goes to the start.</summary>
		public void SetText(string text) {
			ApplyChange(TextChangeTypes.Custom, 0, currentSnapshot.Length, text, null, null, null, 0);
		}

		internal bool ApplyChange(TextChangeTypes type, int offset, int deletionLength, string text, ITextChangeOptions options, object source, string typedText, int? caretOffset) {
			if ((options != null) && options.CheckReadOnly && IsReadOnlyCore)
				return false;
			TextSnapshot oldSnapshot = currentSnapshot;
			TextChange change = new TextChange(type, source, new TextChangeOperation(offset, oldSnapshot.OffsetToPosition(offset), deletionLength, text ?? string.Empty));
			DocumentTextChange e = new DocumentTextChange(oldSnapshot, change, typedText, options, caretOffset);
			TextChanging?.Invoke(e);
			currentSnapshot = oldSnapshot.Apply(change);
			e.NewSnapshot = currentSnapshot;
			Parse();
			TextChanged?.Invoke(e);
			return true;
		}

		private void Parse() {
			IParser parser = (language != null) ? language.GetService<IParser>() : null;
			ParseData = (parser != null) ? parser.Parse(new ParseRequest(currentSnapshot)) : null;
		}
	}

	/// <summary>What the document tells the editor about a change.</summary>
	internal sealed class DocumentTextChange {
		internal DocumentTextChange(ITextSnapshot oldSnapshot, TextChange change, string typedText, ITextChangeOptions options, int? caretOffset) {
			OldSnapshot = oldSnapshot;
			Change = change;
			TypedText = typedText;
			Options = options;
			CaretOffset = caretOffset;
		}
		internal ITextSnapshot OldSnapshot { get; }
		internal ITextSnapshot NewSnapshot { get; set; }
		internal TextChange Change { get; }
		internal string TypedText { get; }
		internal ITextChangeOptions Options { get; }
		/// <summary>Where the caret goes after the change, when the view says so.</summary>
		internal int? CaretOffset { get; }
	}

	/// <summary>A change of a document.</summary>
	internal sealed class TextChange : ITextChange {
		internal TextChange(TextChangeTypes type, object source, ITextChangeOperation operation) {
			Type = type;
			Source = source;
			// Every change made here holds exactly one operation, and Apply reads only that first
			// one, while a change in the host can hold several operations.
			Operations = new ITextChangeOperation[] { operation };
		}
		public TextChangeTypes Type { get; }
		public object Source { get; }
		/// <summary>
		/// IsUndo and IsRedo are fixed to false because this stub keeps no undo history; in the
		/// host, a change made by undo or redo reports true here.
		/// </summary>
		public bool IsUndo { get { return false; } }
		public bool IsRedo { get { return false; } }
		public IList<ITextChangeOperation> Operations { get; }

		internal int TranslateForward(int offset) {
			foreach (ITextChangeOperation operation in Operations)
				offset = Translate(offset, operation.StartOffset, operation.DeletionLength, operation.InsertedText.Length);
			return offset;
		}

		internal int TranslateBackward(int offset) {
			for (int i = Operations.Count - 1; i >= 0; i--)
				offset = Translate(offset, Operations[i].StartOffset, Operations[i].InsertedText.Length, Operations[i].DeletionLength);
			return offset;
		}

		private static int Translate(int offset, int start, int removed, int added) {
			if (offset < start)
				return offset;
			if (offset >= start + removed)
				return offset - removed + added;
			return start;
		}
	}

	/// <summary>One insertion or deletion.</summary>
	internal sealed class TextChangeOperation : ITextChangeOperation {
		internal TextChangeOperation(int startOffset, TextPosition startPosition, int deletionLength, string insertedText) {
			StartOffset = startOffset;
			StartPosition = startPosition;
			DeletionLength = deletionLength;
			InsertedText = insertedText;
		}
		public int StartOffset { get; }
		public TextPosition StartPosition { get; }
		public int DeletionLength { get; }
		public string InsertedText { get; }
	}

	/// <summary>An immutable state of a document's text.</summary>
	internal sealed class TextSnapshot : ITextSnapshot {
		private readonly CodeDocument document;
		private readonly string text;
		private readonly int version;
		private readonly List<ITextSnapshotLine> lines = new List<ITextSnapshotLine>();
		private IList<IToken> tokens;
		private TextChange nextChange;
		private TextSnapshot nextSnapshot;

		internal TextSnapshot(CodeDocument document, string text, int version) {
			this.document = document;
			this.text = text;
			this.version = version;
			int start = 0;
			for (int i = 0; i <= text.Length; i++) {
				if ((i == text.Length) || (text[i] == '\n')) {
					int end = ((i < text.Length) && (i > start) && (text[i - 1] == '\r')) ? i - 1 : i;
					lines.Add(new TextSnapshotLine(this, lines.Count, start, end));
					start = i + 1;
				}
			}
		}

		public ITextDocument Document { get { return document; } }
		public string Text { get { return text; } }
		public int Length { get { return text.Length; } }
		public IList<ITextSnapshotLine> Lines { get { return lines; } }

		public IList<IToken> Tokens {
			get {
				if (tokens == null) {
					ILexer lexer = (document.Language != null) ? document.Language.GetService<ILexer>() : null;
					if (lexer != null)
						tokens = lexer.GetTokens(GetTextBufferReader());
					else
						tokens = new IToken[] { new Token(0, 0, text.Length, text.Length, OffsetToPosition(text.Length), null) };
				}
				return tokens;
			}
		}

		public string GetSubstring(TextRange range) {
			return text.Substring(range.FirstOffset, range.AbsoluteLength);
		}

		public TextPosition OffsetToPosition(int offset) {
			ITextSnapshotLine line = lines[GetLineIndex(offset)];
			return new TextPosition(line.Index, offset - line.StartOffset);
		}

		public ITextSnapshotReader GetReader(int offset) {
			return new TextSnapshotReader(this, offset);
		}

		public ITextBufferReader GetTextBufferReader() {
			return new TextBufferReader(this);
		}

		internal void ResetTokens() {
			tokens = null;
		}

		internal int GetLineIndex(int offset) {
			int low = 0, high = lines.Count - 1;
			while (low < high) {
				int middle = (low + high + 1) / 2;
				if (lines[middle].StartOffset <= offset)
					low = middle;
				else
					high = middle - 1;
			}
			return low;
		}

		/// <summary>The index of the token holding the offset (the end token at the end), or -1.</summary>
		internal int GetTokenIndex(int offset) {
			IList<IToken> all = Tokens;
			if (offset >= text.Length)
				return all.Count - 1;
			int low = 0, high = all.Count - 1, found = -1;
			while (low <= high) {
				int middle = (low + high) / 2;
				if (all[middle].StartOffset <= offset) {
					found = middle;
					low = middle + 1;
				}
				else
					high = middle - 1;
			}
			return ((found >= 0) && (offset < all[found].EndOffset)) ? found : -1;
		}

		internal TextSnapshot Apply(TextChange change) {
			ITextChangeOperation operation = change.Operations[0];
			string newText = text.Substring(0, operation.StartOffset) + operation.InsertedText + text.Substring(operation.StartOffset + operation.DeletionLength);
			nextChange = change;
			nextSnapshot = new TextSnapshot(document, newText, version + 1);
			return nextSnapshot;
		}

		/// <summary>Carries an offset through the changes between two snapshots of a document.</summary>
		internal static int TranslateOffset(ITextSnapshot from, int offset, ITextSnapshot to) {
			TextSnapshot source = from as TextSnapshot;
			TextSnapshot target = to as TextSnapshot;
			if ((source == null) || (target == null) || (source == target))
				return offset;
			if (source.document != target.document)
				return Math.Min(offset, target.Length);
			if (source.version < target.version) {
				for (TextSnapshot snapshot = source; snapshot != target; snapshot = snapshot.nextSnapshot)
					offset = snapshot.nextChange.TranslateForward(offset);
			}
			else {
				List<TextChange> changes = new List<TextChange>();
				for (TextSnapshot snapshot = target; snapshot != source; snapshot = snapshot.nextSnapshot)
					changes.Add(snapshot.nextChange);
				for (int i = changes.Count - 1; i >= 0; i--)
					offset = changes[i].TranslateBackward(offset);
			}
			return offset;
		}
	}

	/// <summary>A line of a snapshot.</summary>
	internal sealed class TextSnapshotLine : ITextSnapshotLine {
		private readonly TextSnapshot snapshot;

		internal TextSnapshotLine(TextSnapshot snapshot, int index, int startOffset, int endOffset) {
			this.snapshot = snapshot;
			Index = index;
			StartOffset = startOffset;
			EndOffset = endOffset;
		}

		public int Index { get; }
		public int StartOffset { get; }
		public int EndOffset { get; }

		public int IndentAmount {
			get {
				int tabSize = ((ICodeDocument)snapshot.Document).TabSize;
				int amount = 0;
				for (int offset = StartOffset; offset < EndOffset; offset++) {
					char ch = snapshot.Text[offset];
					if (ch == ' ')
						amount++;
					else if (ch == '\t')
						amount = (amount / tabSize + 1) * tabSize;
					else
						break;
				}
				return amount;
			}
		}
	}
}
