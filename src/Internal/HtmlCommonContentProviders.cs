using System.Xml.Schema;
using System.Text;
using QuaneniaSoftware.Products.SyntaxEditor.Addons.Xml;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using QuaneniaSoftware.Text.Languages.Xml;

namespace QuaneniaSoftware.Internal {
	/// <summary>
	/// Provides an Xml content provider for a CDATA section.
	/// </summary>
	internal class CDataContentProvider : HtmlContentProviderBase {

		/// <summary>
		/// Initializes a new instance of the <see cref="CDataContentProvider"/> class.
		/// </summary>
		public CDataContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlSchemaResolver xmlSchemaResolver) : base(highlightingStyleRegistry, xmlSchemaResolver) {
		}

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		public override string GetHtmlSnippet() {
			// Decorate text
			return "<font color=\"" + HtmlContentProvider.GetCommentForegroundColor(this.GetStyleRegistry()).ToWebColor() +"\">" + SR.GetString(SRName.IntelliPromptPopupContentCDataSection) + "</font>";
		}
	}

	/// <summary>
	/// Provides an Xml content provider for a comment.
	/// </summary>
	internal class CommentContentProvider : HtmlContentProviderBase {

		/// <summary>
		/// Initializes a new instance of the <see cref="CommentContentProvider"/> class.
		/// </summary>
		public CommentContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlSchemaResolver xmlSchemaResolver) : base(highlightingStyleRegistry, xmlSchemaResolver) {
		}

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		public override string GetHtmlSnippet() {
			// Decorate text
			return "<font color=\"" + HtmlContentProvider.GetCommentForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">" + SR.GetString(SRName.IntelliPromptPopupContentComment) + "</font>";
		}
	}

	/// <summary>
	/// Provides an Xml content provider for a namespace declaration.
	/// </summary>
	internal class NamespaceContentProvider : HtmlContentProviderBase {

		/// <summary>
		/// Stored as given and escaped only when the snippet is built.
		/// </summary>
		private string prefix;
		private string uri;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="NamespaceContentProvider"/> class.
		/// </summary>
		public NamespaceContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlSchemaResolver xmlSchemaResolver, string prefix, string uri) : base(highlightingStyleRegistry, xmlSchemaResolver) {
			// Neither value is checked for null; both are passed to Escape on every snippet build.
			this.prefix = prefix;
			this.uri = uri;
		}

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		public override string GetHtmlSnippet() {
			// Decorate text
			return "<font color=\"" + HtmlContentProvider.GetKeywordForegroundColor(this.GetStyleRegistry()).ToWebColor() +"\">" + SR.GetString(SRName.IntelliPromptPopupContentNamespacePrefix) + "</font> " + HtmlContentProvider.Escape(this.prefix) + 
				"<br><font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() +"\">" + SR.GetString(SRName.IntelliPromptPopupContentNamespace) + "</font>: " + HtmlContentProvider.Escape(this.uri) + "</font>";
		}
	}
}
