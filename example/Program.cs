// Does the editor host's part for the XML add-on: one editor, the language, and commands read from standard input.
using System;
using System.IO;
using System.Linq;
using QuaneniaSoftware.Products.SyntaxEditor.Addons.Xml;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Analysis;
using QuaneniaSoftware.Text.Languages.Xml.Implementation;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;

AssemblyInfo info = AssemblyInfo.Instance;
Console.WriteLine($"XML add-on {info.ProductCode} {info.ProductId} ({info.Platform}, {info.LicenseType})");
SyntaxEditor editor = new SyntaxEditor();
editor.Document.Language = new XmlSyntaxLanguage();
if (args.Length > 0)
	editor.Document.SetText(File.ReadAllText(args[0]).Replace("\r\n", "\n"));
IEditorView view = editor.ActiveView;
ISyntaxLanguage language = editor.Document.Language;

string line;
while ((line = Console.ReadLine()) != null) {
	// Splits into the command word and the rest: "block 3 9" gives "block" and "3 9", which become
	// the numbers 3 and 9. A word that is not a number becomes 0, and an empty line falls through
	// to the help text.
	string[] words = line.Trim().Split(' ', 2);
	string argument = words.Length > 1 ? words[1] : string.Empty;
	int[] numbers = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(word => int.TryParse(word, out int n) ? n : 0).ToArray();
	// This snapshot is taken before the command runs, so the type command reads
	// view.CurrentSnapshot again after typing.
	ITextSnapshot snapshot = view.CurrentSnapshot;
	switch (words[0]) {
		case "text":
			// Marks the caret with '|': for "<a>" with the caret at 1 it prints "<|a>".
			Console.WriteLine(snapshot.Text.Insert(view.CaretOffset, "|"));
			break;
		case "caret":
			view.CaretOffset = numbers[0];
			break;
		case "type":
			// A literal backslash-n in the argument types a line break. Typing one character at a
			// time shows which keystroke opened each IntelliPrompt session.
			foreach (char ch in argument.Replace("\\n", "\n")) {
				view.TypeText(ch.ToString());
				foreach (IIntelliPromptSession session in editor.IntelliPrompt.Sessions)
					Console.WriteLine($"{session.SessionType} session opened after '{ch}'");
			}
			Console.WriteLine(view.CurrentSnapshot.Text.Insert(view.CaretOffset, "|"));
			break;
		case "tokens":
			foreach (var token in snapshot.Tokens)
				Console.WriteLine($"{token.Id} state {token.LexicalStateId} {token.TextRange} {token.ClassificationType?.Key ?? "-"} '{snapshot.GetSubstring(token.TextRange).Replace("\n", "\\n")}'");
			break;
		case "styles":
			// Registers the XML classification types in the view's registry, then prints each key
			// with its foreground as a web color.
			foreach (IClassificationType type in new XmlClassificationTypeProvider(view.HighlightingStyleRegistry).RegisterAll())
				Console.WriteLine($"{type.Key} \"{type.Description}\" {((QuaneniaSoftware.UI.WinForms.Drawing.UIColor)view.HighlightingStyleRegistry[type].Foreground.Value).ToWebColor()}");
			break;
		case "folds":
			// Prints nothing when the editor has no outlining source.
			foreach (var node in editor.OutliningSource?.Nodes ?? Array.Empty<(TextRange, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining.Implementation.OutliningNodeDefinition)>())
				Console.WriteLine($"{node.Range} {(node.Definition.IsImplementation ? "implementation" : "top level")} '{snapshot.GetSubstring(node.Range)}'");
			break;
		case "hover":
			// opened is false when the provider opens no quick info session at the offset.
			bool opened = language.GetService<IQuickInfoProvider>().NotifyHover(view, numbers[0]);
			foreach (IQuickInfoSession session in editor.IntelliPrompt.Sessions.OfType<IQuickInfoSession>())
				Console.WriteLine($"{session.SnapshotRange?.TextRange}: {session.Content}");
			if (!opened)
				Console.WriteLine("no session");
			break;
		case "symbols":
			// A null parent asks for the top-level symbols at the caret.
			PrintSymbols(new TextSnapshotOffset(snapshot, view.CaretOffset), null);
			break;
		case "members":
			// Only a symbol that starts exactly at the given offset is taken as the parent whose
			// members are listed.
			INavigableSymbol parent = language.GetService<INavigableSymbolProvider>().GetSymbols(NavigableRequestContexts.NavigableSymbolSelector, new TextSnapshotOffset(snapshot, numbers[0]), null)
				.FirstOrDefault(symbol => symbol.SnapshotRange.StartOffset == numbers[0]);
			if (parent == null)
				Console.WriteLine("no element starts there");
			else
				PrintSymbols(new TextSnapshotOffset(snapshot, numbers[0]), parent);
			break;
		case "block":
			// Looks for the code block enclosing the range from S to E.
			TextSnapshotRange? block = language.GetService<ICodeBlockFinder>().GetCodeBlock(new TextSnapshotRange(snapshot, numbers[0], numbers[1]));
			Console.WriteLine(block.HasValue ? $"{block.Value.TextRange} '{block.Value.Text}'" : "no larger block");
			break;
		default:
			Console.WriteLine("commands: text, caret N, type TEXT, tokens, styles, folds, hover N, symbols, members N, block S E");
			break;
	}
}

// Each symbol is indented two spaces per hierarchy level.
void PrintSymbols(TextSnapshotOffset offset, INavigableSymbol parent) {
	INavigableSymbolSet symbols = language.GetService<INavigableSymbolProvider>().GetSymbols(NavigableRequestContexts.NavigableSymbolSelector, offset, parent);
	foreach (INavigableSymbol symbol in symbols)
		Console.WriteLine($"{new string(' ', 2 * symbol.HierarchyLevel)}{symbol.ContentProvider.GetContent()} [{symbol.SnapshotRange.TextRange}] level {symbol.HierarchyLevel}");
}
