// Stand-in for the editor host: a plain version of the host's text types, enough for the add-on to run.
namespace QuaneniaSoftware.Text {
	using System;

	/// <summary>A line and character position in a text.</summary>
	public struct TextPosition {
		public TextPosition(int line, int character) { Line = line; Character = character; }
		public int Line { get; }
		public int Character { get; }
	}

	/// <summary>A range of offsets; StartOffset may be past EndOffset until normalized.</summary>
	public struct TextRange : IEquatable<TextRange> {
		public TextRange(int startOffset, int endOffset) { StartOffset = startOffset; EndOffset = endOffset; }
		public int StartOffset { get; }
		public int EndOffset { get; }
		public int Length { get { return EndOffset - StartOffset; } }
		public int AbsoluteLength { get { return Math.Abs(Length); } }
		public int FirstOffset { get { return Math.Min(StartOffset, EndOffset); } }
		public int LastOffset { get { return Math.Max(StartOffset, EndOffset); } }
		public TextRange NormalizedTextRange { get { return new TextRange(FirstOffset, LastOffset); } }
		public static TextRange FromSpan(int startOffset, int length) { return new TextRange(startOffset, startOffset + length); }
		/// <summary>True when the offset lies in the range, its ends included.</summary>
		public bool Contains(int offset) { return (offset >= FirstOffset) && (offset <= LastOffset); }
		/// <summary>True when the other range lies wholly in this one.</summary>
		public bool Contains(TextRange range) { return Contains(range.StartOffset) && Contains(range.EndOffset); }
		public bool Equals(TextRange other) { return (StartOffset == other.StartOffset) && (EndOffset == other.EndOffset); }
		public override bool Equals(object obj) { return (obj is TextRange other) && Equals(other); }
		public override int GetHashCode() { return HashCode.Combine(StartOffset, EndOffset); }
		public static bool operator ==(TextRange left, TextRange right) { return left.Equals(right); }
		public static bool operator !=(TextRange left, TextRange right) { return !left.Equals(right); }
		public override string ToString() { return StartOffset + "-" + EndOffset; }
	}
}
