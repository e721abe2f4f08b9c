namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
  using QuaneniaSoftware.Internal;
  using QuaneniaSoftware.Text;
  using QuaneniaSoftware.Text.Lexing;
  using QuaneniaSoftware.Text.Parsing;
  using QuaneniaSoftware.Text.Parsing.LLParser;
  using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;
  using QuaneniaSoftware.Text.Utility;

  /// <summary>
  /// Implements a parser for the Xml language.
  /// </summary>
  public class XmlParser : XmlParserBase {

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlParser"/> class.
    /// </summary>
    /// <param name="grammar">The <see cref="Grammar"/> used by the parser.</param>
    public XmlParser(Grammar grammar)
      : base(grammar) {}

    /// <summary>
    /// Creates a token reader to produce tokens for use by the parser.
    /// </summary>
    /// <param name="reader">The <see cref="ITextBufferReader"/> from which the reader should read text to create tokens.</param>
    /// <returns>A <see cref="ITokenReader"/> used by the parser.</returns>
    public override ITokenReader CreateTokenReader(ITextBufferReader reader) {
      // A new provider and lexer are created for every reader, so readers share no lexer state.
      XmlClassificationTypeProvider classificationTypeProvider = new XmlClassificationTypeProvider();
      return new XmlTokenReader(reader, new XmlLexer(classificationTypeProvider));
    }
  }
}
