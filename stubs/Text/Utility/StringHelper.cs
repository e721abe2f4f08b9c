// Stand-in for the editor host: string helpers.
namespace QuaneniaSoftware.Text.Utility {

	/// <summary>Helpers for text.</summary>
	public static class StringHelper {
		/// <summary>The whitespace for an indent: tabs then spaces, or only spaces.</summary>
		public static string GetIndentText(bool autoConvertTabsToSpaces, int tabSize, int indentAmount) {
			if (autoConvertTabsToSpaces || (tabSize <= 0))
				return new string(' ', indentAmount);
			return new string('\t', indentAmount / tabSize) + new string(' ', indentAmount % tabSize);
		}
	}
}
