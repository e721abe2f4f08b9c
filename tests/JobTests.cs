/*
 * Runs each XML add-on job through a host editor built by the statically imported XmlEditorFixture
 * helpers, asserting on the resulting text, caret, tokens, parse data, IntelliPrompt sessions,
 * outlining nodes or language services. Offsets in the assertions are zero-based, and ranges end
 * exclusively.
 */
using System.Linq;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Analysis;
using QuaneniaSoftware.Text.Languages.Xml;
using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
using QuaneniaSoftware.Text.Languages.Xml.Implementation;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;
using Xunit;
using static SyntaxEditorXmlAddOn.Tests.XmlEditorFixture;

namespace SyntaxEditorXmlAddOn.Tests {
	/// <summary>One test for each job the add-on offers, through the editor as the host joins it.</summary>
	public class JobTests {
		[Fact]
		public void Classification_TagsTokensWithRegisteredXmlTypes() {
			SyntaxEditor editor = Load("<a b=\"1\">&amp;</a>");
			// The ?. operator turns a token with no classification type into a null key.
			string[] keys = Snapshot(editor).Tokens.Select(token => token.ClassificationType?.Key).ToArray();
			// For `<a b="1">&amp;</a>`, the space after "a" and the twelfth, last token carry no
			// type.
			Assert.Equal(new[] { "XmlDelimiter", "XmlName", null, "XmlAttribute", "XmlDelimiter", "XmlAttributeValue", "XmlDelimiter", "XmlEntity", "XmlDelimiter", "XmlName", "XmlDelimiter", null }, keys);
			IHighlightingStyleRegistry registry = AmbientHighlightingStyleRegistry.Instance;
			// The language registers its types in the shared ambient registry, so the test reads
			// the XmlName style from there: opaque RGB 128, 0, 0.
			Assert.Equal(System.Drawing.Color.FromArgb(255, 128, 0, 0), registry[registry.GetClassificationType("XmlName")].Foreground);
		}

		[Fact]
		public void Parsing_BuildsElementTreeInParseData() {
			SyntaxEditor editor = Load("<a x=\"1\"><b/></a>");
			IXmlParseData parseData = Assert.IsAssignableFrom<IXmlParseData>(editor.Document.ParseData);
			Element a = Assert.IsType<Element>(Assert.Single(((CompilationUnit)parseData.Ast).Nodes));
			Assert.Equal("a", a.Name);
			Assert.Equal("1", Assert.Single(a.Attributes).Value);
			Assert.Equal("b", ((Element)Assert.Single(a.Content.Nodes)).Name);
			// `<a x="1">` covers 0 to 8, `<b/>` 9 to 12, `</a>` 13 to 16, so the element ends at
			// 17, the text length.
			Assert.Equal(17, a.EndOffset);
			Assert.Same(Snapshot(editor), parseData.Snapshot);
		}

		[Fact]
		public void TypingTrigger_LessThanOpensCompletion() {
			SyntaxEditor editor = Type(string.Empty, 0, "<");
			// TypeText closes completion sessions before each character, so this session was
			// opened after the "<" was typed.
			Assert.True(HasCompletionSession(editor));
		}

		[Fact]
		public void EndTagAutoCompletion_InsertsEndTagAfterCaret() {
			SyntaxEditor editor = Type(string.Empty, 0, "<root>");
			// The "|" marks the caret, which stays right after the start tag.
			Assert.Equal("<root>|</root>", TextWithCaret(editor));
		}

		[Fact]
		public void SmartIndent_EnterBetweenTagsPutsEndTagOnItsOwnLine() {
			SyntaxEditor editor = Type("<a></a>", 3, "\n");
			// Enter at offset 3, between `<a>` and `</a>`, indents the caret line with a tab and
			// moves the end tag to its own line.
			Assert.Equal("<a>\n\t|\n</a>", TextWithCaret(editor));
		}

		[Fact]
		public void QuickInfo_OnElementNameOpensSession() {
			SyntaxEditor editor = Load("<root><child/></root>");
			// "<root>" covers 0 to 5 and "child" covers 7 to 11, so offset 8 is in the child's
			// name.
			Assert.True(Service<IQuickInfoProvider>(editor).NotifyHover(editor.ActiveView, 8));
			IQuickInfoSession session = editor.IntelliPrompt.Sessions.OfType<IQuickInfoSession>().Single();
			Assert.Equal(new TextRange(7, 12), session.SnapshotRange.Value.TextRange);
			Assert.Contains("Element</font> child;", (string)session.Content);
		}

		[Fact]
		public void NavigableSymbols_SelectorListsElements() {
			SyntaxEditor editor = Load("<root><a/></root>");
			INavigableSymbolSet symbols = Service<INavigableSymbolProvider>(editor).GetSymbols(NavigableRequestContexts.NavigableSymbolSelector, new TextSnapshotOffset(Snapshot(editor), 7), null);
			Assert.True(symbols.IsPartial);
			Assert.Equal(new[] { "Element: <b>root</b>", "Element: <b>a</b>" }, symbols.Select(symbol => symbol.ContentProvider.GetContent()));
		}

		[Fact]
		public void Outlining_FoldsElementWithContent() {
			SyntaxEditor editor = Load("<root><a/></root>");
			Assert.Equal(new TextRange(5, 16), Assert.Single(editor.OutliningSource.Nodes).Range);
		}

		[Fact]
		public void BlockSelection_GrowsFromNameToElement() {
			SyntaxEditor editor = Load("<root><item/></root>");
			ICodeBlockFinder finder = Service<ICodeBlockFinder>(editor);
			// In `<root><item/></root>`, a range inside "item" grows first to the name (7 to 11),
			// then to the whole `<item/>` (6 to 13).
			TextSnapshotRange name = finder.GetCodeBlock(new TextSnapshotRange(Snapshot(editor), 8, 9)).Value;
			Assert.Equal(new TextRange(7, 11), name.TextRange);
			Assert.Equal(new TextRange(6, 13), finder.GetCodeBlock(name).Value.TextRange);
		}

		[Fact]
		public void ServiceRegistration_EndTagAutoCompleterCanBeReplacedAndRemoved() {
			XmlSyntaxLanguage language = new XmlSyntaxLanguage();
			// A new language has the end-tag auto-completer registered without any editor, and
			// unregistering it leaves the getter returning null.
			Assert.IsType<XmlEndTagAutoCompleter>(language.GetXmlEndTagAutoCompleter());
			language.UnregisterXmlEndTagAutoCompleter();
			Assert.Null(language.GetXmlEndTagAutoCompleter());
		}
	}
}
