// Stand-in for the editor host: the parsing contract between the host and a language's parser.
namespace QuaneniaSoftware.Text.Parsing {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text;

	/// <summary>A node of an abstract syntax tree.</summary>
	public interface IAstNode {
		int Id { get; }
		IAstNode Parent { get; set; }
		IList<IAstNode> Children { get; }
		int? StartOffset { get; }
		int? EndOffset { get; }
		/// <summary>The deepest descendant whose range holds the offset (start &lt;= offset &lt; end), or null.</summary>
		IAstNode FindDescendantNode(int offset);
		/// <summary>The same as <see cref="FindDescendantNode(int)"/> for the offset of a snapshot offset.</summary>
		IAstNode FindDescendantNode(TextSnapshotOffset snapshotOffset);
	}

	/// <summary>The result of a parse, stored by the document.</summary>
	public interface IParseData { }

	/// <summary>What a parser is asked to parse.</summary>
	public interface IParseRequest {
		ITextSnapshot Snapshot { get; }
		/// <summary>A new reader at the start of the snapshot's text.</summary>
		ITextBufferReader TextBufferReader { get; }
	}

	/// <summary>A language service that the document runs after each change.</summary>
	public interface IParser {
		IParseData Parse(IParseRequest request);
	}

	/// <summary>Waits for queued parses; the stand-in parses at once and has none.</summary>
	public interface IParseRequestDispatcher {
		void WaitForParse(string parseHashKey);
	}

	/// <summary>Holds the ambient parse request dispatcher; null here, since parse data is always current.</summary>
	public static class AmbientParseRequestDispatcherProvider {
		public static IParseRequestDispatcher Dispatcher { get; set; }
	}
}

namespace QuaneniaSoftware.Text.Parsing.Implementation {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text;

	/// <summary>A request to parse one snapshot.</summary>
	public class ParseRequest : IParseRequest {
		public ParseRequest(ITextSnapshot snapshot) { Snapshot = snapshot; }
		public ITextSnapshot Snapshot { get; }
		public ITextBufferReader TextBufferReader { get { return Snapshot.GetTextBufferReader(); } }
		/// <summary>The key under which parses of a document are queued.</summary>
		public static string GetParseHashKey(ICodeDocument document) {
			return "Document" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(document);
		}
	}

	/// <summary>A base for AST nodes: id, parent, children and offsets.</summary>
	public abstract class AstNodeBase : IAstNode {
		private readonly List<IAstNode> children = new List<IAstNode>();
		public abstract int Id { get; }
		public IAstNode Parent { get; set; }
		public IList<IAstNode> Children { get { return children; } }
		public int? StartOffset { get; set; }
		public int? EndOffset { get; set; }

		/// <summary>Adds a child and makes this node its parent.</summary>
		public void AddChild(IAstNode node) {
			node.Parent = this;
			children.Add(node);
		}

		public IAstNode FindDescendantNode(int offset) {
			foreach (IAstNode child in children) {
				if (child.StartOffset.HasValue && child.EndOffset.HasValue && (child.StartOffset.Value <= offset) && (offset < child.EndOffset.Value))
					return child.FindDescendantNode(offset) ?? child;
			}
			return null;
		}

		public IAstNode FindDescendantNode(TextSnapshotOffset snapshotOffset) {
			return FindDescendantNode(snapshotOffset.Offset);
		}
	}
}

namespace QuaneniaSoftware.Text.Parsing.LLParser {
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.Text.Parsing;

	/// <summary>A grammar; the stand-in carries only its key.</summary>
	public class Grammar {
		public Grammar(string key) { Key = key; }
		public string Key { get; }
	}

	/// <summary>Parse data that holds an AST for a snapshot.</summary>
	public interface ILLParseData : IParseData {
		IAstNode Ast { get; }
		ITextSnapshot Snapshot { get; }
	}
}

namespace QuaneniaSoftware.Text.Parsing.LLParser.Implementation {
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.Text.Lexing;
	using QuaneniaSoftware.Text.Parsing;

	/// <summary>A base for parsers: it keeps the grammar and declares the token reader; the rules live in the language.</summary>
	public abstract class LLParserBase : IParser {
		protected LLParserBase(Grammar grammar) { Grammar = grammar; }
		public Grammar Grammar { get; }
		public abstract ITokenReader CreateTokenReader(ITextBufferReader reader);
		public abstract IParseData Parse(IParseRequest request);
	}
}
