// Stand-in for the editor host: finding the code block around a range.
namespace QuaneniaSoftware.Text.Analysis {
	using QuaneniaSoftware.Text;

	/// <summary>Finds the next larger code block around a range.</summary>
	public interface ICodeBlockFinder {
		TextSnapshotRange? GetCodeBlock(TextSnapshotRange snapshotRange);
	}
}

namespace QuaneniaSoftware.Text.Analysis.Implementation {
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.Text.Parsing;
	using QuaneniaSoftware.Text.Parsing.LLParser;

	/// <summary>Finds code blocks from the AST of the document's parse data.</summary>
	public class LLParseDataCodeBlockFinder : ICodeBlockFinder {

		/// <summary>From the deepest node holding the range, outward to the root: the first answer that holds the range and is larger.</summary>
		public TextSnapshotRange? GetCodeBlock(TextSnapshotRange snapshotRange) {
			ICodeDocument document = (snapshotRange.Snapshot != null) ? snapshotRange.Snapshot.Document as ICodeDocument : null;
			ILLParseData parseData = (document != null) ? document.ParseData as ILLParseData : null;
			if ((parseData == null) || (parseData.Ast == null))
				return null;
			ITextSnapshot snapshot = parseData.Snapshot ?? snapshotRange.Snapshot;
			TextRange range = snapshotRange.TranslateTo(snapshot, TextRangeTrackingModes.Default).TextRange.NormalizedTextRange;

			IAstNode node = parseData.Ast;
			for (bool found = true; found;) {
				found = false;
				foreach (IAstNode child in node.Children) {
					if (child.StartOffset.HasValue && child.EndOffset.HasValue && (child.StartOffset.Value <= range.FirstOffset) && (range.LastOffset <= child.EndOffset.Value)) {
						node = child;
						found = true;
						break;
					}
				}
			}

			while (node != null) {
				TextSnapshotRange nodeRange = new TextSnapshotRange(snapshot, node.StartOffset ?? 0, node.EndOffset ?? snapshot.Length);
				TextSnapshotRange answer = GetSnapshotRange(snapshotRange, node, nodeRange);
				TextRange answerRange = answer.TextRange.NormalizedTextRange;
				if (answerRange.Contains(range) && (answerRange.Length > range.Length))
					return answer;
				if (node == parseData.Ast)
					break;
				node = node.Parent;
			}
			return null;
		}

		/// <summary>The block that a node offers for a search range; the base answer is the node's own range.</summary>
		protected virtual TextSnapshotRange GetSnapshotRange(TextSnapshotRange searchSnapshotRange, IAstNode astNode, TextSnapshotRange astNodeSnapshotRange) {
			return astNodeSnapshotRange;
		}
	}
}
