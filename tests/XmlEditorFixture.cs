using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Languages.Xml.Implementation;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;

namespace SyntaxEditorXmlAddOn.Tests {
	/// <summary>Joins the add-on to the stand-in editor as a host does.</summary>
	internal static class XmlEditorFixture {
		internal static SyntaxEditor Load(string text) {
			SyntaxEditor editor = new SyntaxEditor();
			editor.Document.Language = new XmlSyntaxLanguage();
			editor.Document.SetText(text);
			return editor;
		}

		/// <summary>Loads the text, puts the caret at the offset and types there.</summary>
		internal static SyntaxEditor Type(string text, int caretOffset, string typed) {
			SyntaxEditor editor = Load(text);
			editor.ActiveView.CaretOffset = caretOffset;
			editor.ActiveView.TypeText(typed);
			return editor;
		}

		/// <summary>The text with a '|' at the caret.</summary>
		internal static string TextWithCaret(SyntaxEditor editor) {
			return editor.ActiveView.CurrentSnapshot.Text.Insert(editor.ActiveView.CaretOffset, "|");
		}

		internal static bool HasCompletionSession(SyntaxEditor editor) {
			return editor.IntelliPrompt.Sessions.Contains(IntelliPromptSessionTypes.Completion);
		}

		internal static T Service<T>(SyntaxEditor editor) where T : class {
			return editor.Document.Language.GetService<T>();
		}

		internal static ITextSnapshot Snapshot(SyntaxEditor editor) {
			return editor.Document.CurrentSnapshot;
		}
	}
}
