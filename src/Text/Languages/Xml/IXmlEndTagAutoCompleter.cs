namespace QuaneniaSoftware.Text.Languages.Xml
{
    /// <summary>Represents an object that obtains auto-completion text for an XML end-tag.</summary>
	public interface IXmlEndTagAutoCompleter
	{
		// Methods
        /// <summary>Performs the end tag auto-completion.</summary>
        /// <param name="view">The associated <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorView" />.</param>
		void AutoComplete(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorView view);
	}
}
