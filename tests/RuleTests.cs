using System;
using System.Linq;
using System.Xml.Schema;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Analysis;
using QuaneniaSoftware.Text.Languages.Xml;
using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
using QuaneniaSoftware.Text.Languages.Xml.Implementation;
using QuaneniaSoftware.Text.Lexing;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Xunit;
using static SyntaxEditorXmlAddOn.Tests.XmlEditorFixture;

namespace SyntaxEditorXmlAddOn.Tests {
	/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
	public class RuleTests {
		/// <summary>
		/// Renders every token as "id/lexical state", space-separated, so a whole lexing run can be
		/// compared as one string.
		/// </summary>
		private static string Tokens(string text) {
			return string.Join(" ", Snapshot(Load(text)).Tokens.Select(token => token.Id + "/" + token.LexicalStateId));
		}

		/// <summary>
		/// Assumes the parse tree's first node is an element, so the text must begin with a tag;
		/// otherwise the cast throws.
		/// </summary>
		private static Element Root(SyntaxEditor editor) {
			return (Element)((CompilationUnit)((IXmlParseData)editor.Document.ParseData).Ast).Nodes[0];
		}

		[Fact]
		public void Lexer_IdsAndStates() {
			Assert.Equal("12007/1 12009/2 12006/2 12010/2 12012/2 12014/2 12008/2 12002/1 12011/1 12004/1 12016/1 12015/2 12017/2 12000/1",
				Tokens("<a b='1'>&lt;<!-- c --><![CDATA[<x>]]></a>"));
			// A tag left open at the end leaves the end token inside the tag
			Assert.Equal("12007/1 12009/2 12000/2", Tokens("<a"));
			// An unclosed value runs up to the next '<', which cuts the tag short and so is begun in state 2
			Assert.Equal("12007/1 12009/2 12006/2 12010/2 12012/2 12014/2 12007/2 12009/2 12008/2 12000/1", Tokens("<a b=\"x <c>"));
			// Every '<' in content opens a tag, whatever follows it; so does a '</' that cuts a tag short
			Assert.Equal("12007/1 12006/2 12007/2 12016/2 12015/2 12017/2 12000/1", Tokens("< <</b>"));
		}

		[Fact]
		public void Parser_NestingSelfClosingAndUnclosedElements() {
			// Offsets: a spans 3..7, b's start tag begins at 7, and r's end tag begins at 11.
			Element root = Root(Load("<r><a/><b>t</r>"));
			Element a = (Element)root.Content.Nodes[0];
			Element b = (Element)root.Content.Nodes[1];
			// A self-closing element has no content node, and its end is just past its "/>", at 7.
			Assert.Null(a.Content);
			Assert.Equal(7, a.EndOffset);
			// b is left open by the end tag of r: it ends where that end tag starts
			Assert.Null(b.EndTag);
			Assert.Equal(11, b.EndOffset);
			Assert.Equal("r", root.EndTag.Name);
			// An element still open at the end runs to the end of the text
			Assert.Equal(5, Root(Load("<r><x")).EndOffset);
		}

		[Fact]
		public void Parser_StrayEndTagIsSkipped() {
			// The stray "</x>" at 3..7 is dropped, so a is r's only child and r's end tag is found
			// at 11.
			Element root = Root(Load("<r></x><a/></r>"));
			Assert.Equal("a", ((Element)Assert.Single(root.Content.Nodes)).Name);
			Assert.Equal(11, root.EndTag.StartOffset);
		}

		/// <summary>
		/// Cases: the offset 6 case types inside empty quotes, and the offset 8 case types right
		/// after a closing quote. The false cases type a letter or a space within text content.
		/// </summary>
		[Theory]
		[InlineData("<a></a>", 3, "<", true)]
		[InlineData("<a>\n\n</a>", 4, "<", true)]
		[InlineData("<a></a>", 3, "</", true)]
		[InlineData("<a b=\"\"></a>", 6, "v", true)]
		[InlineData("<a></a>", 2, " x", true)]
		[InlineData("<a b=\"1\" c></a>", 8, " x", true)]
		[InlineData("<a>text</a>", 5, "z", false)]
		[InlineData("<a>x</a>", 4, " ", false)]
		public void TypingTriggers_OpenCompletionSession(string text, int caretOffset, string typed, bool opens) {
			Assert.Equal(opens, HasCompletionSession(Type(text, caretOffset, typed)));
		}

		/// <summary>
		/// An end tag is added only when the typed '&gt;' closes a start tag that lacks one. In
		/// "&lt;a&gt;&lt;a&lt;/a&gt;", the existing end tag is claimed by the inner a, so one more
		/// is added for the outer a. A prefixed name keeps its prefix, and completing "&lt;/a" adds
		/// nothing.
		/// </summary>
		[Theory]
		[InlineData("<a</a>", 2, ">", "<a>|</a>")]
		[InlineData("<a><a</a>", 5, ">", "<a><a>|</a></a>")]
		[InlineData("<r></r>", 3, "<b/>", "<r><b/>|</r>")]
		[InlineData("<a></a", 6, ">", "<a></a>|")]
		[InlineData("<p:x xmlns:p=\"u\"", 16, ">", "<p:x xmlns:p=\"u\">|</p:x>")]
		public void EndTagAutoCompletion_OnlyWhereAnEndTagIsMissing(string text, int caretOffset, string typed, string expected) {
			Assert.Equal(expected, TextWithCaret(Type(text, caretOffset, typed)));
		}

		[Fact]
		public void EndTagAutoCompletion_NotOnReadOnlyDocument() {
			SyntaxEditor editor = Load("<a");
			editor.ActiveView.CaretOffset = 2;
			// The read-only flag is set before the '>' goes in. The completer is then run by hand,
			// and the expected text shows it added no end tag.
			editor.Document.IsReadOnly = true;
			editor.Document.InsertText(TextChangeTypes.Typing, 2, ">");
			new XmlEndTagAutoCompleter().AutoComplete(editor.ActiveView);
			Assert.Equal("<a>", Snapshot(editor).Text);
		}

		[Fact]
		public void EndTagAutoCompletion_NothingWithoutTargetElement() {
			SyntaxEditor editor = Load("<a");
			// Without a parser there is no parse tree, so typing '>' finds no element to close.
			editor.Document.Language.UnregisterService<QuaneniaSoftware.Text.Parsing.IParser>();
			editor.ActiveView.CaretOffset = 2;
			editor.ActiveView.TypeText(">");
			Assert.Equal("<a>|", TextWithCaret(editor));
		}

		[Theory]
		[InlineData("  <a>\n", 6)]
		[InlineData("  <a/>\n", 2)]
		[InlineData("  <a></a>\n", 2)]
		[InlineData("text\n", 99)]
		public void Indent_AmountOfNewLine(string text, int expected) {
			SyntaxEditor editor = Load(text);
			// The caret is at the end of the text, past the newline, and 99 is passed as the
			// default. In "  <a>\n", the open tag at indent 2 yields 6. A self-closed or already
			// closed element keeps 2. A line with no tag returns the passed 99.
			Assert.Equal(expected, Service<IIndentProvider>(editor).GetIndentAmount(new TextSnapshotOffset(Snapshot(editor), text.Length), 99));
		}

		[Fact]
		public void Indent_EnterBetweenIndentedTagsKeepsEndTagIndent() {
			// Tabs are widened to four spaces before comparing. The new caret line then sits at 6
			// columns, and the end tag moves to its own line at the start tag's indent of 2.
			Assert.Equal("  <a>\n      |\n  </a>", TextWithCaret(Type("  <a></a>", 5, "\n")).Replace("\t", "    "));
			// Enter not between two tags adds no line
			Assert.Equal("<a>x\n\t|</a>", TextWithCaret(Type("<a>x</a>", 4, "\n")));
		}

		private static string Hover(string text, int offset) {
			SyntaxEditor editor = Load(text);
			// The return value of NotifyHover must agree with whether a quick info session now
			// exists. Content is read only when one does.
			bool opened = Service<IQuickInfoProvider>(editor).NotifyHover(editor.ActiveView, offset);
			Assert.Equal(opened, editor.IntelliPrompt.Sessions.Contains(IntelliPromptSessionTypes.QuickInfo));
			return opened ? (string)editor.IntelliPrompt.Sessions.OfType<IQuickInfoSession>().Single().Content : null;
		}

		[Fact]
		public void QuickInfo_ElementNamespaceAndAncestors() {
			// Offset 21 is the name e. The expected markup lists its ancestors r then m and the
			// default namespace urn:d.
			string content = Hover("<r xmlns=\"urn:d\"><m><e/></m></r>", 21);
			Assert.Contains("Element</font> e;", content);
			Assert.Contains("Namespace</font>: urn:d", content);
			Assert.Contains(">r</font><font color=\"#808080\"> &gt; </font><font color=\"#800000\">m</font>", content);
		}

		[Fact]
		public void QuickInfo_PrefixedAttributeAndNoSessionInText() {
			const string text = "<r xmlns:p=\"urn:p\"><e p:a=\"1\">text</e></r>";
			// Offset 24 is the local name a of p:a. Offset 32 lies in the text "text", where no
			// session opens.
			string content = Hover(text, 24);
			Assert.Contains("Attribute</font> a;", content);
			Assert.Contains("Namespace</font> p = \"urn:p\"", content);
			Assert.Contains("Parent element</font>: <font color=\"#800000\">e</font>", content);
			Assert.Null(Hover(text, 32));
		}

		private static INavigableSymbolSet Symbols(SyntaxEditor editor, INavigableRequestContext context, int offset, INavigableSymbol parent) {
			return Service<INavigableSymbolProvider>(editor).GetSymbols(context, new TextSnapshotOffset(Snapshot(editor), offset), parent);
		}

		[Fact]
		public void NavigableSymbols_PathSiblingsAndLevels() {
			SyntaxEditor editor = Load("<r><a><x/></a><b><y/></b></r>");
			// Offset 7 is inside x. The set holds the path r, a, x with levels 0 to 2, plus a's
			// sibling b at level 1. It omits y, which is a child of that sibling.
			INavigableSymbolSet symbols = Symbols(editor, NavigableRequestContexts.NavigableSymbolSelector, 7, null);
			Assert.Equal(new[] { "Element: <b>r</b>0", "Element: <b>a</b>1", "Element: <b>x</b>2", "Element: <b>b</b>1" },
				symbols.Select(symbol => symbol.ContentProvider.GetContent() + symbol.HierarchyLevel.ToString()));
			Assert.Empty(Symbols(editor, NavigableRequestContexts.Other, 7, null));
		}

		[Fact]
		public void NavigableSymbols_ElementOwnList() {
			SyntaxEditor editor = Load("<r><a k=\"1\" m=\"2\"><x/></a></r>");
			// Offset 20 is inside x. The entry for a is picked out by its start offset, 3.
			INavigableSymbol a = Symbols(editor, NavigableRequestContexts.NavigableSymbolSelector, 20, null).Single(symbol => symbol.SnapshotRange.StartOffset == 3);
			// With a as parent, the list is a itself at level 0 and its attributes at level 1; the
			// child x is not among them. The first attribute's range, 6..11, covers all of k="1".
			INavigableSymbolSet members = Symbols(editor, NavigableRequestContexts.NavigableSymbolSelector, 3, a);
			Assert.False(members.IsPartial);
			Assert.Equal(new[] { "Element: <b>a</b>0", "Attribute: k1", "Attribute: m1" }, members.Select(symbol => symbol.ContentProvider.GetContent() + symbol.HierarchyLevel.ToString()));
			Assert.Equal(new TextRange(6, 11), members.ElementAt(1).SnapshotRange.TextRange);
		}

		[Fact]
		public void Outlining_TopLevelFoldIsNoImplementationRegion() {
			SyntaxEditor editor = Load("<r><a><x/></a><b/></r>");
			// Folds run from a start tag's '>' to its end tag's '>': r spans 2..21 and a spans
			// 5..13. The self-closing x and b get none. Only the top-level fold is not marked as
			// an implementation.
			Assert.Equal(new[] { (new TextRange(2, 21), false), (new TextRange(5, 13), true) },
				editor.OutliningSource.Nodes.Select(node => (node.Range, node.Definition.IsImplementation)));
		}

		[Fact]
		public void BlockSelection_AttributeThenAttributesThenElement() {
			SyntaxEditor editor = Load("<r><e a=\"1\" bb=\"2\">t</e></r>");
			ICodeBlockFinder finder = Service<ICodeBlockFinder>(editor);
			// Starts inside the name bb, at 13..14. Each step passes the previous result back in,
			// growing to the attribute bb="2" at 12..18, then both attributes at 6..18, then the
			// whole element e at 3..24.
			TextSnapshotRange range = new TextSnapshotRange(Snapshot(editor), 13, 14);
			TextRange[] ranges = new TextRange[3];
			for (int i = 0; i < ranges.Length; i++)
				ranges[i] = (range = finder.GetCodeBlock(range).Value).TextRange;
			Assert.Equal(new[] { new TextRange(12, 18), new TextRange(6, 18), new TextRange(3, 24) }, ranges);
		}

		/// <summary>
		/// Stubs whose only role is to be registered and fetched back by identity.
		/// </summary>
		private sealed class SchemaResolver : IXmlSchemaResolver {
			public string GetDocumentation(XmlSchemaAnnotated component) { return null; }
		}

		private sealed class Validator : IXmlValidator { }

		[Fact]
		public void Registration_EachServiceAndNullLanguage() {
			XmlSyntaxLanguage language = new XmlSyntaxLanguage();
			SchemaResolver resolver = new SchemaResolver();
			Validator validator = new Validator();
			XmlEndTagAutoCompleter completer = new XmlEndTagAutoCompleter();
			language.RegisterXmlSchemaResolver(resolver);
			language.RegisterXmlValidator(validator);
			language.RegisterXmlEndTagAutoCompleter(completer);
			Assert.Same(resolver, language.GetXmlSchemaResolver());
			Assert.Same(validator, language.GetXmlValidator());
			Assert.Same(completer, language.GetXmlEndTagAutoCompleter());
			language.UnregisterXmlSchemaResolver();
			language.UnregisterXmlValidator();
			language.UnregisterXmlEndTagAutoCompleter();
			Assert.Null(language.GetXmlSchemaResolver());
			Assert.Null(language.GetXmlValidator());
			Assert.Null(language.GetXmlEndTagAutoCompleter());
			// The extension methods are called statically with a null language, and each is
			// expected to throw ArgumentNullException.
			Assert.Throws<ArgumentNullException>(() => XmlSyntaxLanguageExtensions.GetXmlValidator(null));
			Assert.Throws<ArgumentNullException>(() => XmlSyntaxLanguageExtensions.RegisterXmlSchemaResolver(null, resolver));
			Assert.Throws<ArgumentNullException>(() => XmlSyntaxLanguageExtensions.UnregisterXmlEndTagAutoCompleter(null));
		}
	}
}
