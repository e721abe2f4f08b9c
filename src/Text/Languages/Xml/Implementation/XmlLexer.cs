namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.Text.Lexing;
	using QuaneniaSoftware.Text.Lexing.Implementation;

	/// <summary>
	/// Splits XML text into tokens: lexical state 1 is content, 2 is inside a start or end tag.
	/// </summary>
	public class XmlLexer : ILexer {

		private IXmlClassificationTypeProvider classificationTypeProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlLexer"/> class.
		/// </summary>
		/// <param name="classificationTypeProvider">The provider of the classification types given to tokens.</param>
		public XmlLexer(IXmlClassificationTypeProvider classificationTypeProvider) {
			this.classificationTypeProvider = classificationTypeProvider;
		}

		/// <summary>
		/// Returns the tokens from the reader's offset to the end, the zero-length end token last.
		/// </summary>
		/// <param name="reader">The <see cref="ITextBufferReader"/> to read.</param>
		/// <returns>The tokens.</returns>
		public IList<IToken> GetTokens(ITextBufferReader reader) {
			List<IToken> tokens = new List<IToken>();
			int origin = reader.Offset;
			string text = reader.GetSubstring(origin, reader.Length - origin);
			int i = 0;
			int state = 1;
			bool inEndTag = false;
			bool nameSeen = false;

			void Add(int id, int length) {
				reader.Offset = origin + i;
				tokens.Add(new Token(id, state, origin + i, origin + i + length, reader.Position, this.GetClassificationType(id)));
				i += length;
			}

			while (i < text.Length) {
				char c = text[i];
				// Every '<' opens something, as XML text holds no bare '<'; one that cuts a tag short is begun in state 2
				if ((state == 1) || (c == '<')) {
					if (c == '<') {
						char next = (i + 1 < text.Length) ? text[i + 1] : '\0';
						if (next == '/') {
							Add(12016, 2);
							state = 2;
							inEndTag = true;
							nameSeen = false;
						}
						else if (next == '!') {
							if (StartsWith(text, i, "<!--"))
								Add(12011, LengthThrough(text, i, 4, "-->"));
							else if (StartsWith(text, i, "<![CDATA["))
								Add(12004, LengthThrough(text, i, 9, "]]>"));
							else
								Add(12005, LengthThrough(text, i, 2, ">"));
							state = 1;
						}
						else if (next == '?') {
							if (StartsWith(text, i, "<?xml") && (i + 5 < text.Length) && (char.IsWhiteSpace(text[i + 5]) || (text[i + 5] == '?')))
								Add(12013, LengthThrough(text, i, 5, "?>"));
							else
								Add(12005, LengthThrough(text, i, 2, "?>"));
							state = 1;
						}
						else {
							Add(12007, 1);
							state = 2;
							inEndTag = false;
							nameSeen = false;
						}
					}
					else if (char.IsWhiteSpace(c)) {
						Add(12003, RunLength(text, i, char.IsWhiteSpace));
					}
					else if ((c == '&') && (EntityLength(text, i) > 0)) {
						Add(12002, EntityLength(text, i));
					}
					else {
						int end = i + 1;
						while ((end < text.Length) && !char.IsWhiteSpace(text[end])
							&& (text[end] != '<')
							&& !((text[end] == '&') && (EntityLength(text, end) > 0)))
							end++;
						Add(12001, end - i);
					}
				}
				else if (char.IsWhiteSpace(c)) {
					Add(12006, RunLength(text, i, char.IsWhiteSpace));
				}
				else if (IsNameCharacter(c) && !(inEndTag && nameSeen)) {
					Add(inEndTag ? 12015 : (nameSeen ? 12010 : 12009), RunLength(text, i, IsNameCharacter));
					nameSeen = true;
				}
				else if (c == '>') {
					Add(inEndTag ? 12017 : 12008, 1);
					state = 1;
				}
				else if (inEndTag) {
					Add(12018, 1);
				}
				else if ((c == '/') && (i + 1 < text.Length) && (text[i + 1] == '>')) {
					Add(12008, 2);
					state = 1;
				}
				else if (c == '=') {
					Add(12012, 1);
				}
				else if ((c == '"') || (c == '\'')) {
					int end = i + 1;
					while ((end < text.Length) && (text[end] != c) && (text[end] != '<'))
						end++;
					if ((end < text.Length) && (text[end] == c))
						end++;
					Add(12014, end - i);
				}
				else {
					Add(12018, 1);
				}
			}

			Add(12000, 0);
			return tokens;
		}

		/// <summary>
		/// Returns the length of the entity <c>&amp;...;</c> at the index, or 0 where there is none.
		/// </summary>
		private static int EntityLength(string text, int index) {
			for (int end = index + 1; end < text.Length; end++) {
				char c = text[end];
				if (c == ';')
					return end + 1 - index;
				if ((c == '<') || char.IsWhiteSpace(c))
					return 0;
			}
			return 0;
		}

		/// <summary>
		/// Returns the length from the index through the terminator searched from <paramref name="skip"/> on, or to the end.
		/// </summary>
		private static int LengthThrough(string text, int index, int skip, string terminator) {
			int found = text.IndexOf(terminator, System.Math.Min(index + skip, text.Length), System.StringComparison.Ordinal);
			return (found < 0) ? text.Length - index : found + terminator.Length - index;
		}

		private static int RunLength(string text, int index, System.Func<char, bool> predicate) {
			int end = index;
			while ((end < text.Length) && predicate(text[end]))
				end++;
			return end - index;
		}

		private static bool StartsWith(string text, int index, string value) {
			return string.CompareOrdinal(text, index, value, 0, value.Length) == 0;
		}

		private static bool IsNameCharacter(char c) {
			return char.IsLetterOrDigit(c) || (c == '_') || (c == '-') || (c == '.') || (c == ':');
		}

		private IClassificationType GetClassificationType(int id) {
			switch (id) {
				case 12002:
					return this.classificationTypeProvider.XmlEntity;
				case 12004:
					return this.classificationTypeProvider.XmlCDataSection;
				case 12005:
					return this.classificationTypeProvider.XmlProcessingInstruction;
				case 12007:
				case 12008:
				case 12012:
				case 12016:
				case 12017:
					return this.classificationTypeProvider.XmlDelimiter;
				case 12009:
				case 12015:
					return this.classificationTypeProvider.XmlName;
				case 12010:
					return this.classificationTypeProvider.XmlAttribute;
				case 12011:
					return this.classificationTypeProvider.XmlComment;
				case 12013:
					return this.classificationTypeProvider.XmlDeclaration;
				case 12014:
					return this.classificationTypeProvider.XmlAttributeValue;
				default:
					return null;
			}
		}
	}
}
