namespace QuaneniaSoftware.Text.Languages.Xml {
	using QuaneniaSoftware.Text.Parsing.LLParser;

	/// <summary>Represents the parse data of an XML document: its AST and the snapshot it was parsed from.</summary>
	public interface IXmlParseData : ILLParseData {
	}
}
