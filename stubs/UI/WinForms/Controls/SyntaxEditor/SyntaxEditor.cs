// Stand-in for the editor host: the editor control with its document and one view; it draws nothing.
namespace QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor {
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.Text.Implementation;
	using QuaneniaSoftware.Text.Utility;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining;

	/// <summary>How a language indents a new line.</summary>
	public enum IndentMode { Smart }

	/// <summary>A language service that gives the indent of a new line.</summary>
	public interface IIndentProvider {
		IndentMode Mode { get; }
		int GetIndentAmount(TextSnapshotOffset snapshotOffset, int defaultAmount);
	}

	/// <summary>A language service that the editor tells about each change of its document.</summary>
	public interface IEditorDocumentTextChangeEventSink {
		void NotifyDocumentTextChanged(SyntaxEditor editor, EditorSnapshotChangedEventArgs e);
		void NotifyDocumentTextChanging(SyntaxEditor editor, EditorSnapshotChangingEventArgs e);
	}

	/// <summary>Data of a change about to be made.</summary>
	public class EditorSnapshotChangingEventArgs : EventArgs {
		public EditorSnapshotChangingEventArgs(ITextChange textChange, string typedText, ITextSnapshot oldSnapshot) {
			TextChange = textChange;
			TypedText = typedText;
			OldSnapshot = oldSnapshot;
		}
		public ITextChange TextChange { get; }
		/// <summary>The text typed, or null when the change was not typed.</summary>
		public string TypedText { get; }
		public ITextSnapshot OldSnapshot { get; }
	}

	/// <summary>Data of a change just made.</summary>
	public class EditorSnapshotChangedEventArgs : EditorSnapshotChangingEventArgs {
		public EditorSnapshotChangedEventArgs(ITextChange textChange, string typedText, ITextSnapshot oldSnapshot, ITextSnapshot newSnapshot)
			: base(textChange, typedText, oldSnapshot) {
			NewSnapshot = newSnapshot;
		}
		public ITextSnapshot NewSnapshot { get; }
	}

	/// <summary>The editor's document.</summary>
	public class EditorDocument : CodeDocument {
		public bool IsReadOnly { get; set; }
		public bool AutoConvertTabsToSpaces { get; set; }
		protected override bool IsReadOnlyCore { get { return IsReadOnly; } }
	}

	/// <summary>The editor control: a document, one view, IntelliPrompt sessions and outlining.</summary>
	public class SyntaxEditor {
		private readonly EditorView view;
		private EditorDocument document;

		public SyntaxEditor() {
			IntelliPrompt = new EditorIntelliPrompt();
			view = new EditorView(this);
			Document = new EditorDocument();
		}

		public EditorDocument Document {
			get { return document; }
			set {
				if (document != null) {
					document.TextChanging -= OnDocumentTextChanging;
					document.TextChanged -= OnDocumentTextChanged;
					document.LanguageChanged -= RefreshOutlining;
				}
				document = value;
				document.TextChanging += OnDocumentTextChanging;
				document.TextChanged += OnDocumentTextChanged;
				document.LanguageChanged += RefreshOutlining;
				view.CaretOffset = 0;
				IntelliPrompt.Sessions.CloseAll();
				RefreshOutlining();
			}
		}

		public IEditorView ActiveView { get { return view; } }
		public EditorIntelliPrompt IntelliPrompt { get; }
		public IOutliningSource OutliningSource { get; private set; }

		private IEnumerable<IEditorDocumentTextChangeEventSink> GetSinks() {
			if (document.Language == null)
				return Array.Empty<IEditorDocumentTextChangeEventSink>();
			return document.Language.GetServices<IEditorDocumentTextChangeEventSink>();
		}

		private void OnDocumentTextChanging(DocumentTextChange change) {
			EditorSnapshotChangingEventArgs e = new EditorSnapshotChangingEventArgs(change.Change, change.TypedText, change.OldSnapshot);
			foreach (IEditorDocumentTextChangeEventSink sink in GetSinks())
				sink.NotifyDocumentTextChanging(this, e);
		}

		private void OnDocumentTextChanged(DocumentTextChange change) {
			view.MoveCaret(change);
			IntelliPrompt.Sessions.CloseAll(IntelliPromptSessionTypes.QuickInfo);
			RefreshOutlining();
			EditorSnapshotChangedEventArgs e = new EditorSnapshotChangedEventArgs(change.Change, change.TypedText, change.OldSnapshot, change.NewSnapshot);
			foreach (IEditorDocumentTextChangeEventSink sink in GetSinks())
				sink.NotifyDocumentTextChanged(this, e);
		}

		private void RefreshOutlining() {
			IOutliner outliner = (document.Language != null) ? document.Language.GetService<IOutliner>() : null;
			if ((outliner != null) && (outliner.UpdateTrigger != AutomaticOutliningUpdateTrigger.None))
				OutliningSource = outliner.GetOutliningSource(document.CurrentSnapshot);
			else
				OutliningSource = null;
		}
	}

	/// <summary>The editor's IntelliPrompt: its open sessions.</summary>
	public class EditorIntelliPrompt {
		internal EditorIntelliPrompt() { }
		public IntelliPromptSessionCollection Sessions { get; } = new IntelliPromptSessionCollection();
	}

	/// <summary>A view's IntelliPrompt requests.</summary>
	public class ViewIntelliPrompt {
		private readonly IEditorView view;

		internal ViewIntelliPrompt(IEditorView view) {
			this.view = view;
		}

		/// <summary>Opens a completion session (with no list) at the caret.</summary>
		public void RequestCompletionSession() {
			new CompletionSession().Open(view, new TextSnapshotRange(view.CurrentSnapshot, view.CaretOffset, view.CaretOffset));
		}
	}

	/// <summary>Scrolls a view; the stand-in has nothing to scroll.</summary>
	public class EditorViewScroller {
		internal EditorViewScroller() { }
		public void ScrollToCaret() { }
	}

	/// <summary>A view of the editor's document.</summary>
	public interface IEditorView {
		SyntaxEditor SyntaxEditor { get; }
		ITextSnapshot CurrentSnapshot { get; }
		int CaretOffset { get; set; }
		ViewIntelliPrompt IntelliPrompt { get; }
		IHighlightingStyleRegistry HighlightingStyleRegistry { get; }
		Color DefaultBackgroundColor { get; }
		EditorViewScroller Scroller { get; }
		/// <summary>A reader at the caret.</summary>
		ITextSnapshotReader GetReader();
		/// <summary>Types the text a character at a time; a '\n' is Enter.</summary>
		void TypeText(string text);
		/// <summary>Puts the prefix and suffix in at the caret as one change, the caret after the prefix.</summary>
		void InsertSurroundingText(string prefix, string suffix);
	}

	/// <summary>The editor's one view.</summary>
	internal sealed class EditorView : IEditorView {
		private static readonly TextChangeOptions userOptions = new TextChangeOptions() { CheckReadOnly = true };
		private int caretOffset;

		internal EditorView(SyntaxEditor editor) {
			SyntaxEditor = editor;
			IntelliPrompt = new ViewIntelliPrompt(this);
			Scroller = new EditorViewScroller();
		}

		public SyntaxEditor SyntaxEditor { get; }
		public ITextSnapshot CurrentSnapshot { get { return SyntaxEditor.Document.CurrentSnapshot; } }

		public int CaretOffset {
			get { return caretOffset; }
			set { caretOffset = Math.Max(0, Math.Min(value, CurrentSnapshot.Length)); }
		}

		public ViewIntelliPrompt IntelliPrompt { get; }
		public IHighlightingStyleRegistry HighlightingStyleRegistry { get { return AmbientHighlightingStyleRegistry.Instance; } }
		public Color DefaultBackgroundColor { get { return Color.White; } }
		public EditorViewScroller Scroller { get; }

		public ITextSnapshotReader GetReader() {
			return CurrentSnapshot.GetReader(caretOffset);
		}

		public void TypeText(string text) {
			foreach (char ch in text) {
				SyntaxEditor.IntelliPrompt.Sessions.CloseAll(IntelliPromptSessionTypes.Completion);
				EditorDocument document = SyntaxEditor.Document;
				if (ch == '\n') {
					ITextSnapshot snapshot = CurrentSnapshot;
					int amount = GetReader().SnapshotLine.IndentAmount;
					IIndentProvider indentProvider = (document.Language != null) ? document.Language.GetService<IIndentProvider>() : null;
					if ((indentProvider != null) && (indentProvider.Mode == IndentMode.Smart))
						amount = indentProvider.GetIndentAmount(new TextSnapshotOffset(snapshot, caretOffset), amount);
					string indent = StringHelper.GetIndentText(document.AutoConvertTabsToSpaces, document.TabSize, amount);
					document.ApplyChange(TextChangeTypes.Enter, caretOffset, 0, "\n" + indent, userOptions, this, "\n", null);
				}
				else
					document.ApplyChange(TextChangeTypes.Typing, caretOffset, 0, ch.ToString(), userOptions, this, ch.ToString(), null);
			}
		}

		public void InsertSurroundingText(string prefix, string suffix) {
			SyntaxEditor.Document.ApplyChange(TextChangeTypes.Custom, caretOffset, 0, prefix + suffix, userOptions, this, null, caretOffset + prefix.Length);
		}

		/// <summary>Moves the caret with a change just made.</summary>
		internal void MoveCaret(DocumentTextChange change) {
			if (change.CaretOffset.HasValue)
				caretOffset = change.CaretOffset.Value;
			else if (!((change.Options != null) && change.Options.RetainSelection && (change.Change.Operations[0].StartOffset == caretOffset)))
				caretOffset = new TextSnapshotOffset(change.OldSnapshot, caretOffset).TranslateTo(change.NewSnapshot).Offset;
		}
	}
}
