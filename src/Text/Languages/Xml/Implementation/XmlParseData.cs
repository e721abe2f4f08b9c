namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using QuaneniaSoftware.Text.Parsing;

	/// <summary>
	/// Holds the AST of an XML document and the snapshot it was parsed from.
	/// </summary>
	public class XmlParseData : IXmlParseData {

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlParseData"/> class.
		/// </summary>
		/// <param name="ast">The root of the AST.</param>
		/// <param name="snapshot">The parsed <see cref="ITextSnapshot"/>.</param>
		public XmlParseData(IAstNode ast, ITextSnapshot snapshot) {
			Ast = ast;
			Snapshot = snapshot;
		}

		/// <summary>Gets the root of the AST.</summary>
		public IAstNode Ast { get; }

		/// <summary>Gets the parsed snapshot.</summary>
		public ITextSnapshot Snapshot { get; }
	}
}
