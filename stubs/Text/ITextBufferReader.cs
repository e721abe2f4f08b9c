// Stand-in for the editor host: the character reader a snapshot gives to a lexer.
namespace QuaneniaSoftware.Text {

	/// <summary>Reads the characters of a snapshot forward.</summary>
	public interface ITextBufferReader {
		/// <summary>The offset of the next character to read; may be set.</summary>
		int Offset { get; set; }
		/// <summary>The length of the whole text.</summary>
		int Length { get; }
		/// <summary>The line and character of <see cref="Offset"/>.</summary>
		TextPosition Position { get; }
		/// <summary>Returns the text of a range of the buffer.</summary>
		string GetSubstring(int offset, int length);
	}
}
